/*
 * Lets a reviewer work through purchase applications waiting on them. The first request checks
 * ExistStaff for the role and lists this user's applications in '待审核'. Choosing a row copies its
 * number into lbAppiouid, which later postbacks rely on, and loads the header, attachments, items
 * with their total, and the review trail. The decision controls appear only while PermitCheckState
 * reports a pending task for this user. Submitting records the decision and then either rejects
 * the application, closes it when GetChecker returns this user, or marks it '审核中', sending a
 * message in each case.
 */
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.m.cg.application
{
    /// <summary>
    /// 采购申请审核
    /// </summary>
    public partial class ApplicationCheck : Page
    {
        /// <summary>
        /// cgClass only supplies the attachment folder for downloads, while cg_class sends the
        /// notifications. They are two separate CgClass instances.
        /// </summary>
        readonly CgClass cgClass = new CgClass();
        readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        readonly CGApplication applicationBLL = new CGApplication();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly CGCheck checkBLL=new CGCheck();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Recreated on every request, so methods reload it from Session["mg"] before using MgId.
        /// </summary>
        Mg mg = new Mg();
        readonly CgClass cg_class = new CgClass();

        /// <summary>
        /// role and type share one value. role goes to ExistStaff, Up and PermitCheckState, and
        /// type goes to the list, trail, DelNotCheck and GetChecker queries.
        /// </summary>
        readonly string role = "申请";
        readonly string type = "申请";

        protected void Page_Load(object sender, EventArgs e)
        {           
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/m/Default.aspx");
                mg = (Mg)Session["mg"];
                // Without permission for this role, the script redirects to the application page,
                // and return skips loading the list.
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='Application.aspx'</script>");
                    return;
                }
                //需要审核的申请单列表
                GvShow();
            }
        }

        /// <summary>
        /// 绑定需要审核的申请单
        /// </summary>
        private void GvShow()
        {
            // Switches to list mode: the pending list is shown and the detail panel is hidden.
            dlShow.Visible = true;
            plList.Visible = false;
            // GvShow also runs from the back button on a postback, so it reloads the session
            // itself.
            if (Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = (Mg)Session["mg"];
            // Only applications in '待审核' for this user and type are listed.
            dsinfo = applicationBLL.SelectApplicationApping(mg.MgId, "待审核", type);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
            // The item count after binding detects an empty result so the reviewer can be told.
            if (dlShow.Items.Count == 0)
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('暂时没有需要审核的采购申请。')</script>");
        }

        //显示单号
        protected void DlShowItemCommand(object source, DataListCommandEventArgs e)
        {
            // The number is copied from the clicked row into the page-level label. The submit,
            // download and back handlers read it on later postbacks.
            lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // If no row is found, the page stays in list mode.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                dlShow.Visible = false;
                plList.Visible = true;
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                //附件
                BulletedList1.Items.Clear();
                // Attachments are stored as '|'-separated names, and each is listed so it can be
                // clicked for download. With none, the heading is hidden.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] name = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < name.Length; i++)
                    {
                        BulletedList1.Items.Add(name[i]);
                    }
                }
                else
                    lbFujian.Visible = false;
                //物品列表
                ShowAppList();
                // Loads the trail and decides whether the decision controls appear.
                ShowCheck();
            }
        }        

        //审核申请单
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            decimal dCount;
            try
            {
                // lbBudget holds the total set by ShowAppList when the application was opened. If
                // it cannot be parsed, nothing is recorded.
                dCount = Convert.ToDecimal(lbBudget.Text,mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('读取数据错误')</script>");
                return;
            }
            // rblAudited supplies the decision value that AppCheck compares with '审核未通过'.
            AppCheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text, dCount);
            // Rebinding afterwards refreshes the trail and re-evaluates whether the decision
            // controls stay visible.
            ShowCheck();
        }

        //显示审核明细
        private void ShowCheck()
        {
            //审核人,如及联系方式
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
            // The trail is bound twice. The first bind runs with the count at "0", so no row is
            // treated as the last; the second runs with the real count, so DlCheckItemDataBound
            // can mark the final row. With three entries, the second bind sees "3" and gives the
            // end marker to the row with index 2.
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            //true则显示审核按钮
            ShowChecking();
        }

        /// <summary>
        /// 审核方法
        /// </summary>
        /// <param name="strAppiouid">申请单号</param>
        /// <param name="strAudited">审核结果</param>
        /// <param name="strChecknote">审核留言</param>
        /// <param name="strDepartment">部门</param>
        private void AppCheck(string strAppiouid,string strAudited, string strChecknote, string strDepartment, decimal dCount)
        {
            // Session is checked again because this runs on a postback.
            if (Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = (Mg)Session["mg"];

            //更改审核表，写入审核意见
            trinfo = checkBLL.Up(strAppiouid, mg.MgId, strAudited, strChecknote, role, strDepartment, type);
            // If recording the decision fails, the application state is not touched.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //如果审核未通过，则更改申请表状态为审核未通过，删除没有审核意见的审核表任务；发送通知
            if (strAudited == "审核未通过")
            {
                // The state stored is the selected value itself, so the application shows the same
                // text as the decision.
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, strAudited);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                trinfo =checkBLL.DelNotCheck(strAppiouid, type);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                cg_class.SendMessageApp(strAppiouid, strAudited,"审核");
            }
            //如果是审核的就更改申请表状态为审核通过
            else if (checkBLL.GetChecker(strAppiouid, type) == mg.MgId)
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, strAudited);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //申请计划数量+
                string strIsCorrect = applicationBLL.Sqgl(strAppiouid, dCount);
                // A non-empty string from Sqgl is an error text. It is shown and no message is
                // sent.
                if (!string.IsNullOrWhiteSpace(strIsCorrect))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strIsCorrect + "')</script>");
                    return;
                }
                //发送消息
                cg_class.SendMessageApp(strAppiouid, strAudited, "审批");
            }
            else
            {
                // Otherwise more decisions are expected, so the state becomes '审核中' and the
                // single-argument SendMessageApp is used.
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                cg_class.SendMessageApp(strAppiouid);
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // e.Index picks the clicked item. Its text is the file name, and GetCgPath gives the
            // folder for this application.
            LsC.DownFile(cgClass.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            // Clears the selected application and unbinds the detail lists before relisting, so a
            // later selection does not show stale rows.
            dlShow.Visible = true;
            plList.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            tbChecknote.Text = "";
            // Binding a null source empties the list.
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            dlList.DataSource = null;
            dlList.DataBind();
            GvShow();
        }

        /// <summary>
        /// 显示申请物品列表
        /// </summary>
        private void ShowAppList()
        {
            // The total shown here is what BtTijiaoClick parses and then passes on to Sqgl.
            lbBudget.Text = (applicationBLL.GetPlanSum(lbAppiouid.Text)).ToString();
            dlList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            dlList.DataBind();
        }

        /// <summary>
        /// 是否需要显示审核按钮
        /// </summary>
        private void ShowChecking()
        {
            if (Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = (Mg)Session["mg"];
            //检查权限，当前用户有权审核、并且审核状态为待审核，视为办理中，显示审核条件
            if (checkBLL.PermitCheckState(lbAppiouid.Text, role, mg.MgId, lbDepartment.Text,
                "待审核", type) > 0)
                tableChecking.Visible = true;
            else
                tableChecking.Visible = false;
        }

        #region 绑定审核意见模板
        /// <summary>
        /// Builds each trail row's text from its decision value. Finished decisions show the name,
        /// an optional note and the time, while waiting rows show who is awaited. Rows after the
        /// first get a connector image, solid for finished decisions and dashed for waiting ones.
        /// The last row, when finished, also gets the end image and plCheckOver.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strShow = "";
            Label l3 = (Label)e.Item.FindControl("lbShow");
            Label l1 = (Label)e.Item.FindControl("lbcheckername");
            Label l2 = (Label)e.Item.FindControl("lbcheckdecided");
            Label l4 = (Label)e.Item.FindControl("lbchecknote");
            Label l5 = (Label)e.Item.FindControl("lbchecktime");
            Image imgShow = (Image)e.Item.FindControl("Image1");
            Image imgShowOver = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset so that rows other than the last keep no end image and a hidden panel.
            imgShowOver.ImageUrl = "";
            plCheckOver.Visible = false;

            switch (l2.Text)
            {
                case "审核通过":
                    strShow = l1.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(l4.Text))
                        strShow += "审核留言：" + l4.Text + " ";
                    strShow += "审核时间：" + l5.Text;
                    if (e.Item.ItemIndex > 0)
                        imgShow.ImageUrl = "/css/images/shixian.png";
                    // An ItemIndex equal to lbCheckerCount minus one marks the last row. During
                    // ShowCheck's first bind the count is "0", so no row matches.
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1))
                    {
                        imgShowOver.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;

                case "审批通过":
                    strShow = l1.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(l4.Text))
                        strShow += "审批留言：" + l4.Text + " ";
                    strShow += "审批时间：" + l5.Text;
                    if (e.Item.ItemIndex > 0)
                        imgShow.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text) - 1))
                    {
                        imgShowOver.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;

                // Waiting rows never receive the end marker, so an unfinished chain shows no
                // closing panel.
                case "待审核":
                    strShow = "等待" + l1.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                        imgShow.ImageUrl = "/css/images/xuxian.png";//虚线
                    break;

                case "待审批":
                    strShow = "等待" + l1.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                        imgShow.ImageUrl = "/css/images/xuxian.png";
                    break;

                case "审核未通过":
                    strShow = l1.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(l4.Text))
                        strShow += "审核留言：" + l4.Text + " ";
                    strShow += "审核时间：" + l5.Text;
                    if (e.Item.ItemIndex > 0)
                        imgShow.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1))
                    {
                        imgShowOver.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;

                case "审批未通过":
                    strShow = l1.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(l4.Text))
                        strShow += "审批留言：" + l4.Text + " ";
                    strShow += "审批时间：" + l5.Text;
                    if (e.Item.ItemIndex > 0)
                        imgShow.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1))
                    {
                        imgShowOver.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;

                // '转审' rows use their own wording but are drawn like finished decisions.
                case "转审":
                    strShow = l1.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(l4.Text))
                        strShow += "说明：" + l4.Text + " ";
                    strShow += "操作时间：" + l5.Text;
                    if (e.Item.ItemIndex > 0)
                        imgShow.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == (Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1))
                    {
                        imgShowOver.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            // A decision value outside these cases leaves the row text empty.
            l3.Text = strShow;
        }
        #endregion
    }
}
