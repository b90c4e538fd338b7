/*
 * Lets a user with the "采购" permission pick one of their applications in the "审批通过" state, inspect
 * it and submit procurement choices for it. A row click posts back through the "Select$" reference
 * added in GridView1RowDataBound; GridView1SelectedIndexChanging then loads the application, keeps
 * its id in lbAppiouid and fills the manager choices, item list and check history. The radio-list
 * handlers enable or hide inputs per procurement mode, and BtTijiaoClick reads those controls,
 * sets the application to "采购中" and then redirects or resets the page. State between postbacks
 * lives in the session "mg" object and in label texts such as lbAppiouid, lbDepartment and
 * lbCheckerCount.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.cg.show
{ 
    public partial class AppProcessing : Page
    {
        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// Result of the last application lookup; when StrException is non-null the handler alerts
        /// it and returns before reading Ds.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Result of the status update in BtTijiaoClick, checked the same way through StrException.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        /// <summary>
        /// Starts as an empty instance and is replaced by the session value in each handler that
        /// needs the user id.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// Every request, postbacks included, checks the session and the purchasing permission;
        /// only the first GET binds the grid.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below only runs
            // when the session holds a user.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            // Page fields are rebuilt on every request, so the user object is read from the
            // session again each time.
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Without the purchasing permission the grid is never bound, and the refusal script
            // ends the response and sends the user back to the application list.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                GvShow();
            }
        }

        /// <summary>
        /// 绑定表格
        /// </summary>
        private void GvShow()
        {
            // Re-checks the session itself because it also runs after a submission through
            // ClearUpdateGV, not only from Page_Load.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Lists this user's applications in the "审批通过" state; column 0 must hold the
            // application id, since GridView1SelectedIndexChanging reads it from Cells[0].
            GridView1.DataSource = ApplicationBLL.SelectApplicationRole(mg.MgId, "审批通过");
            GridView1.DataBind();

            // With no rows the startup script alerts and moves to Desk.aspx; because ClearUpdateGV
            // rebinds through here, submitting the last pending application also leads back to the
            // desk.
            if (GridView1.Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有待处理的采购申请。');window.location.href='/cg/show/Desk.aspx'</script>");
            }
        }

        /// <summary>
        /// Fills the manager choices from staff in lbDepartment's department who hold the "采购"
        /// permission, so lbDepartment must be set first. Example: if the user, B and C qualify,
        /// ddlManager holds the placeholder, B and C, and rblManager gets both items; if only the
        /// user qualifies, ddlManager stays empty and rblManager keeps just "本人管理".
        /// </summary>
        private void ShowManager()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Both lists are cleared first because this runs on every row selection and would
            // otherwise collect duplicate entries.
            ddlManager.Items.Clear();
            rblManager.Items.Clear();

            rblManager.Items.Add("本人管理");
            DataTable tabv = CGPermissioncCategoriesBLL.Select("采购", lbDepartment.Text); //部门下有采购权限的人员
            for (int i = 0; i < tabv.Rows.Count; i++)
            {
                //本人项目不能显示
                if (!string.Equals(tabv.Rows[i]["staffid"].ToString(), mg.MgId, StringComparison.Ordinal))
                {
                    // The current user is skipped; each entry shows id and name, and its value is
                    // the id that BtTijiaoClick uses as managerid.
                    ListItem yearr = new ListItem
                    {
                        Text = tabv.Rows[i]["staffid"] + " " + tabv.Rows[i]["staff"],
                        Value = tabv.Rows[i]["staffid"].ToString()
                    };
                    ddlManager.Items.Add(yearr);
                }
            }

            if (ddlManager.Items.Count > 0)
            {
                // Insert(0, string) gives the placeholder a value equal to its text, which is what
                // BtTijiaoClick compares SelectedValue against.
                ddlManager.Items.Insert(0, "请选择采购人");
                rblManager.Items.Add("分配给他人管理");
            }

            // Item 0 always exists, so "本人管理" becomes the default each time an application is
            // opened.
            rblManager.Items[0].Selected = true;
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The selected row's first cell goes into lbAppiouid, which the later lookups,
            // attachment downloads and the submit all read as the application id.
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                // On a lookup error the message is alerted and the details already shown are left
                // as they were.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // An empty result leaves the page unchanged.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Literal1 writes a call to the client function doSubmit2 into the response;
                // ClearUpdateGV later replaces it with a call to btnclose.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();

                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment field holds names separated by '|'; for example "a.doc|b.pdf"
                    // gives two list items, whose texts BulletedList1Click passes back as file
                    // names.
                    string[] m = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');

                    for (int i = 0; i < m.Length; i++)
                    {
                        BulletedList1.Items.Add(m[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                // Order matters: ShowManager needs lbDepartment set above, and ShowAppList and
                // ShowCheck read lbAppiouid.
                ShowManager();
                ShowAppList();
                ShowCheck();

                // The procurement mode starts unselected, with the manager choice hidden and
                // contract and maintenance locked until RblBidSelectedIndexChanged sets them.
                rblBid.SelectedValue = null;
                rblManager.Visible = false;
                rblContract.Enabled = false;
                rblmaintenance.Enabled = false;
            }
        }

        //提交
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The permission is checked again on submit; here the refusal is a startup script
            // followed by return rather than ending the response.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            // The current user handles the purchase unless another person is chosen below.
            string managerid = mg.MgId;

            if (RblType.SelectedItem == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先确定项目类别。')</script>");
                return;
            }

            if (rblBid.SelectedItem == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先确定采购方式。')</script>");
                return;
            }
            // Another manager is used only when rblManager has its second item and that item is
            // selected; "侯选供方邀请" and any other mode keep the current user.
            switch (rblBid.SelectedValue)
            {
                case "直采":
                    if (rblManager.Items.Count == 2)
                    {
                        if (rblManager.Items[1].Selected)
                        {
                            // The placeholder's value equals its text, so this catches the case
                            // where no person was picked from the drop-down.
                            if (string.Equals(ddlManager.SelectedValue, "请选择采购人", StringComparison.Ordinal))
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择采购人员。')</script>");
                                return;
                            }
                            managerid = ddlManager.SelectedValue;
                        }
                    }
                    break;

                case "竞争性采购":
                    if (rblManager.Items.Count == 2)
                    {
                        if (rblManager.Items[1].Selected)
                        {
                            if (string.Equals(ddlManager.SelectedValue, "请选择采购人", StringComparison.Ordinal))
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择采购人员。')</script>");
                                return;
                            }
                            managerid = ddlManager.SelectedValue;
                        }
                        else
                        {
                            // Sets the current user when "本人管理" is selected, the same value
                            // managerid already holds.
                            managerid = mg.MgId;
                        }
                    }
                    break;
                case "侯选供方邀请":

                    break;
            }
            // Saves the choices and moves the application to "采购中"; a radio list with nothing
            // selected passes an empty string through SelectedValue.
            trinfo = ApplicationBLL.UpdateApplicationIouid(
                lbAppiouid.Text,
                "采购中",
                RblType.SelectedItem.Value,
                rblContract.SelectedValue,
                rblBid.SelectedValue,
                rblmaintenance.SelectedValue,
                managerid,
                rblFunds.SelectedValue
            );

            // The error is shown and the user stays on this page; no redirect or reset follows.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // After a successful update the mode picks the next page: "直采" goes to
            // DirectProcurement.aspx when the first contract option is selected and to
            // Contract.aspx otherwise, "竞争性采购" goes to Bid.aspx, and any other mode stays here and
            // resets.
            switch (rblBid.SelectedValue)
            {
                case "直采":
                    if (rblContract.Items[0].Selected) //直采 是有合同的
                    {
                        Response.Redirect("/cg/show/DirectProcurement.aspx");
                    }
                    else
                    {
                        Response.Redirect("/cg/show/contract/Contract.aspx");
                    }
                    break;

                case "竞争性采购":
                    Response.Redirect("/cg/show/bid/Bid.aspx");
                    break;

                default:
                    ClearUpdateGV();
                    break;
            }

            // Clears the shown application, selects the first option of the contract, mode and
            // maintenance lists, unbinds the item and check lists, rebinds GridView1 so the
            // submitted application drops out, and emits a btnclose call.
            void ClearUpdateGV()
            {
                lbAppiouid.Text = "";
                lbStaffid.Text = "";
                lbStaff.Text = "";
                lbDepartment.Text = "";
                lbApplicationdate.Text = "";
                lbTitle.Text = "";
                rblContract.Items[0].Selected = true;
                rblBid.Items[0].Selected = true;
                rblmaintenance.Items[0].Selected = true;

                dlCheck.DataSource = null;
                dlCheck.DataBind();

                gvAppList.DataSource = null;
                gvAppList.DataBind();
                GvShow(); //刷新有任务的申请
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
            }

        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background colour is kept in the script variable c so mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // e.Row.Parent.Parent is the grid itself, so a click anywhere in a row posts back
                // "Select$" plus the row index and raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }

        //在project中为BulletedList-LinkButton绑定事件以传表格的ID
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is the attachment name; it is passed with the application id
            // held in lbAppiouid.
            CgC.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();

            // Only request-validation errors are handled: a message with a back link is written
            // and the error is cleared, so normal error handling does not run; other errors go on
            // unchanged.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// 服务申请列表
        /// </summary>
        private void ShowAppList()
        {
            // Shows the planned total for the application beside its item list.
            lbBudget.Text = ApplicationBLL.GetPlanSum(lbAppiouid.Text).ToString();

            gvAppList.DataSource = ApplicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
        }
        /// <summary>
        /// 申请审核
        /// </summary>
        private void ShowCheck()
        {
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
            // The count is "0" for the first bind, then the real item count for the second,
            // because DlCheckItemDataBound reads lbCheckerCount to find the last item. With three
            // checks the first pass marks no item and the second marks item 2.
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();

            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
        }

        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");

            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");

            // Template controls are reset for each item so only the cases below turn the closing
            // image and panel on.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;

            // An empty decision means the check is still pending.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                lbShow.Text = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    lbShow.Text += "审核留言：" + lbchecknote.Text + " ";
                }
                lbShow.Text += "审核时间：" + lbchecktime.Text;

                //中间项目的虚线
                if (e.Item.ItemIndex > 0)
                {
                    // Items after the first get a connector image: shixian.png for decided checks,
                    // xuxian.png for pending ones.
                    Image1.ImageUrl = "/css/images/shixian.png";
                }

                //完成流程的虚线，和蓝色的图钉
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    // Only the last item, and only when it is decided, gets the closing image and
                    // plCheckOver; with a count of 3 that is ItemIndex 2.
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                lbShow.Text = "等待" + lbcheckername.Text + "审核";

                //中间项目的虚线
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
        }

        protected void RblBidSelectedIndexChanged(object sender, EventArgs e)
        {
            // Cases follow the item order of rblBid, as the comments name them.
            switch (rblBid.SelectedIndex)
            {
                //直采
                case 0:
                    rblContract.Enabled = true;
                    rblmaintenance.Enabled = true;
                    rblContract.SelectedIndex = 0;
                    rblmaintenance.SelectedIndex = 0;
                    rblManager.Visible = false;

                    rblFunds.Enabled = true;
                    divManager.Visible = false;

                    break;

                //竞争性采购
                case 1:
                    rblContract.Enabled = false;
                    rblmaintenance.Enabled = true;
                    ddlManager.Enabled = true;
                    // Competitive purchasing forces the second contract option and locks it.
                    rblContract.SelectedIndex = 1;
                    rblmaintenance.SelectedIndex = 0;
                    rblFunds.Enabled = true;
                    divManager.Visible = false;
                    rblManager.Visible = false;
                    // ddlManager only has items when another person qualifies, and then rblManager
                    // also has its second item, so Items[1] exists here; the choice resets to
                    // "本人管理".
                    if (ddlManager.Items.Count > 0)
                    {
                        rblManager.Visible = true;
                        rblManager.Items[1].Selected = false;
                        rblManager.Items[0].Selected = true;
                    }
                    break;

                //侯选供方
                case 2:
                    rblContract.Enabled = false;
                    rblmaintenance.Enabled = false;
                    ddlManager.Enabled = false;
                    rblFunds.Enabled = false;
                    // A null SelectedValue clears the selection, so the update receives empty
                    // strings for contract and maintenance.
                    rblContract.SelectedValue = null;
                    rblmaintenance.SelectedValue = null;
                    rblFunds.SelectedIndex = 0;
                    rblManager.Visible = false;
                    divManager.Visible = false;
                    break;
            }
        }

        protected void RblManagerSelectedIndexChanged(object sender, EventArgs e)
        {
            // Item 0 ("本人管理") hides the person drop-down in divManager; item 1 shows it.
            if (rblManager.Items[0].Selected)
            {
                divManager.Visible = false;
            }
            else
            {
                divManager.Visible = true;
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division sets each cell's share of 100 percent: 6 cells get 16% each, 3
            // cells get 33%.
            int cnum = 100 / e.Row.Cells.Count; //计算每个单元格宽度
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cnum.ToString(mg.Cu()) + "%");
            }
        }
    }
}
