/*
 * Code-behind for a page where a user with the 采购 permission handles purchase applications whose
 * state is 审批通过. A grid lists them, selecting a row switches to a detail panel, and submitting
 * records how the purchase will be carried out. Page_Load checks the session user and the
 * permission on every request, and only the first request fills the grid through gvshow. Selecting
 * a row stores the application id in lbAppiouid and builds the detail views from it; the
 * radio-button handlers enable or lock the inputs, and btTijiao_Click validates them, saves them
 * with state 采购中 and returns to a refreshed list. Query results pass through the shared dsinfo and
 * trinfo fields, so each method reads them right after its own call.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.show
{
    public partial class appprocessing : System.Web.UI.Page
    {
        #region 页面加载和GridView数据展示
        lspublic lspub = new lspublic();
        cg_class cgClass = new cg_class();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        CG_Application applicationBLL = new CG_Application();
        /// <summary>
        /// Shared query result that every BLL call below reassigns, so a method must read its rows
        /// before calling another query method; strException is non-null when the query failed.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG_Check checkBLL = new CG_Check();
        /// <summary>
        /// Replaced by the session object in each handler before mgid is read; the instance created
        /// here is not used for any lookup.
        /// </summary>
        mg mg = new mg();
        /// <summary>
        /// 页面加载时执行一次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 判断用户采购权限及状态
            //判断用户是否登录，如果没有，返回首页
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the cast below only runs when
                // the session value exists.
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // 判断是否有采购权限
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // A failed permission query is treated the same as having no permission: the user is
            // alerted and sent to the application page.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                // Response.End stops the request here, so neither the grid load nor any postback
                // event handler runs for this user.
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                //没有采购权限 返回
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            else if (!Page.IsPostBack)
            {
                // On postbacks the list is not requeried here; the triggering event handler runs
                // instead, and btTijiao_Click calls gvshow itself after saving.
                gvshow();
            }
            #endregion
        }

        //加载gridview的数据源
        private void gvshow()
        {
            // Every load of the list returns to the list view and hides the detail panel.
            pnApp.Visible = true;
            pnApplist.Visible = false;
            //判断用户是否登录，如果没有，返回首页
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            // Fetches the applications tied to this user's mgid in state 审批通过, i.e. those waiting
            // for procurement handling.
            dsinfo = applicationBLL.selectapplication_role(mg.mgid, "审批通过");
            if (dsinfo.strException != null)
            {
                // Every alert on this page registers with the same type and an empty key, so
                // within one request only the first one registered is emitted.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The grid is bound before the empty check, so an empty result still clears the grid
            // before the alert sends the user to desk.aspx.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            //判断有没有处理的申请
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有待处理的采购申请。');window.location.href='/cg/show/desk.aspx'</script>");
                return;
            }
        }
        //采购经理选择分配给本人管理或者分配采购员管理
        private void showManager()
        {
            //判断用户是否登录，如果没有，返回首页
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Both lists are rebuilt for each selected application, since the department, and with
            // it the candidate list, can change between selections.
            ddlManager.Items.Clear();
            rblManager.Items.Clear();
            rblManager.Items.Add("本人管理");
            // Reads lbDepartment.Text, so this must run after GridView1_SelectedIndexChanging has
            // filled that label from the selected application.
            dsinfo = permissioncategoriesBLL.selectPermission("采购", lbDepartment.Text);
            if (dsinfo.strException == null)
            {
                //排除本人
                for (int a = 0; a < dsinfo.ds.Tables[0].Rows.Count; a++)
                {
                    // Staff ids are compared as strings with mgid; every matching row is skipped,
                    // so the current user never appears as a candidate.
                    if (dsinfo.ds.Tables[0].Rows[a]["staffid"].ToString()!=mg.mgid)
                    {
                        ListItem li = new ListItem();
                        li.Text = dsinfo.ds.Tables[0].Rows[a]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[a]["staff"].ToString();
                        li.Value = dsinfo.ds.Tables[0].Rows[a]["staffid"].ToString();
                        ddlManager.Items.Add(li);
                    }
                }
                //判断本部门有没有其他的权限人
                if (ddlManager.Items.Count > 0)
                {
                    // A ListItem made from a plain string has the same value as its text, which is
                    // why btTijiao_Click detects this placeholder by comparing SelectedValue to
                    // this text.
                    ddlManager.Items.Insert(0, "请选择采购人");
                    // rblManager therefore has two items only when other candidates exist;
                    // btTijiao_Click relies on Items.Count == 2 to read the second choice.
                    rblManager.Items.Add("分配给他人管理");
                }


            }
            
            //默认本人管理
            rblManager.Items[0].Selected = true;
        }

        /// <summary>
        /// 选择一个采购申请
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //获取选择的采购申请的编号
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            // Cell 0 of the clicked row is taken as the application id; lbAppiouid keeps it across
            // postbacks for the attachment download and the submit handler.
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                pnApp.Visible = false;
                pnApplist.Visible = true;
                //显示申请相关信息
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                BulletedList1.Items.Clear();
                //附件显示在bulletedlist
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachments are stored as one '|'-separated string; for example
                    // "a.doc|b.pdf" gives two list items, each clicked item name becoming a
                    // download.
                    string[] fileArray = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int b = 0; b < fileArray.Length; b++)
                    {
                        BulletedList1.Items.Add(fileArray[b]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                //设置采购经理角色选择
                showManager();
                //申请清单
                showAppList();
                //显示审核状态
                showcheck();

                // The bid method is cleared and the contract and maintenance choices locked, so
                // they stay fixed until rblBid_SelectedIndexChanged enables them for the chosen
                // method.
                rblBid.SelectedValue = null;
                rblManager.Visible = false;
                rblContract.Enabled=false;
                rblmaintenance.Enabled = false;
            }
        }
        #endregion

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Defaults to the current user; only a valid choice of another buyer in either case
            // below replaces it, and any other bid value keeps this default.
            string managerID = mg.mgid;
            if (rblBid.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先确定采购方式。')</script>");
                return;
            }
            switch (rblBid.SelectedValue)
            {
                case "直采":
                    //直采不签合同只能选常规支付
                    if (rblContract.Items[0].Selected && rblFunds.Items[1].Selected)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不签合同的项目，只能选择常规支付。')</script>");
                        return;
                    }
                    //如果是直采，管理员可以代替
                     //采购员选择
                    if (rblManager.Items.Count == 2 && rblManager.Items[1].Selected)
                    {
                        if (ddlManager.SelectedValue == "请选择采购人")
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择采购人员。')</script>");
                            return;
                        }
                        else
                        {
                            managerID = ddlManager.SelectedValue;
                        }
                    }
                    break;
                case "竞争性采购":
                    //竞争性采购的必须选择分配给下属或者自己管理
                    //采购员选择
                    if (rblManager.Items.Count == 2 && rblManager.Items[1].Selected)
                    {
                        if (ddlManager.SelectedValue == "请选择采购人")
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择采购人员。')</script>");
                            return;
                        }
                        else
                        {
                            managerID = ddlManager.SelectedValue;
                        }
                    }
                    break;
            }
            //根据lbAppiouid更新表CG_Application采购申请状态，还有合同状态、采购方式、维保和采购经理的编号
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "采购中"
                 , rblContract.SelectedValue, rblBid.SelectedValue, rblmaintenance.SelectedValue, managerID,rblFunds.SelectedValue);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            //显示列表
            pnApp.Visible = true;
            pnApplist.Visible = false;
            //清空表格
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbStaff.Text = "";
            lbDepartment.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            rblContract.Items[0].Selected = true;
            rblBid.Items[0].Selected = true;
            rblmaintenance.Items[0].Selected = true;
            //清空采购清单
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();
            // Reloads the list; if no applications remain, gvshow alerts and navigates to
            // desk.aspx.
            gvshow();

        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //鼠标滑动时，背景色变化
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's original background in the page-level script variable c so
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //附件
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The folder comes from cgClass.GetCgPath for the current application id, and the file
            // name is the clicked item's text, exactly as split from the attachment field.
            lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text), this.BulletedList1.Items[e.Index].Text, this.Page);
        }

        //自定义错误处理函数,过滤xss
        protected void Page_Error(object sender, EventArgs e)
        {
            // Request validation raises HttpRequestValidationException when posted input contains
            // markup; clearing the error shows this short message instead of the error page.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)//判断当前的错误类型
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        private void showAppList()
        {
            // Sums the total column of every item row; for example rows with 120.5 and 30 give a
            // budget of 150.5.
            double total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int a = 0; a < dsinfo.ds.Tables[0].Rows.Count; a++)
            {
                // Each value is converted through its string form using mg.cu() as the format
                // provider, and the sum is formatted back with the same provider.
                total += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[a]["total"].ToString(),mg.cu());
            }
            lbBudget.Text = total.ToString(mg.cu());
            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();
        }

        //审核状态
        private void showcheck()
        {
            dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Set before DataBind because dlCheck_ItemDataBound reads this count while binding to
            // find the last reviewer.
            lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu());
            dlCheck.DataSource = dsinfo.ds;
            dlCheck.DataBind();

        }

        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string checkString = "";
            // These controls come from the DataList item template; the labels already hold the
            // bound reviewer name, decision, note and time when this event fires.
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // A non-empty decision means this reviewer has finished; an empty one renders as
            // waiting for that reviewer.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                checkString = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    checkString += "审核留言：" + lbchecknote.Text + " ";
                }
                checkString += "审核时间：" + lbchecktime.Text;
                // Item 0 gets no connector image; later items get one image for a finished review
                // and another for a pending one.
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // With a count of 3, item index 2 is the last; the end image and the completion
                // panel appear only if that last reviewer has decided.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.cu()) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                checkString = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = checkString;
        }

        protected void rblBid_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Branches on position, not value, so the order of rblBid's items in the markup
            // decides which branch applies to which method.
            switch (rblBid.SelectedIndex )
            {
                case 0:
                    rblContract.Enabled = true;
                    rblmaintenance.Enabled = true;
                    // Index 0 enables contract and maintenance, preselects their first items and
                    // leaves rblManager hidden whether or not other buyers exist.
                    rblContract.SelectedIndex = 0;
                    rblmaintenance.SelectedIndex = 0;
                    rblManager.Visible = true;
                    rblFunds.Enabled = true;
                    if (ddlManager.Items.Count > 0)
                    {//有其他采购人
                        rblManager.Visible = false;
                    }
                    else
                    {//没有其他采购人
                        rblManager.Visible = false;
                    }
                    break;
                case 1:
                    rblContract.Enabled = false;
                    rblmaintenance.Enabled = true;
                    ddlManager.Enabled = true;
                    // Index 1 fixes the contract choice to its second item and locks it; the
                    // manager choice is offered only when showManager found other buyers.
                    rblContract.SelectedIndex = 1;
                    rblmaintenance.SelectedIndex = 0;
                    rblManager.Visible = true;
                    rblFunds.Enabled = true;
                    if (ddlManager.Items.Count > 0)
                    {//有其他采购人
                        rblManager.Visible = true;
                    }
                    else
                    {//没有其他采购人
                        rblManager.Visible = false;
                    }
                    break;
                case 2:
                    rblContract.Enabled = false;
                    rblmaintenance.Enabled = false;
                    ddlManager.Enabled = false;
                    rblFunds.Enabled = false;
                    // Index 2 clears and locks contract and maintenance, forces funding to its
                    // first item and hides every manager control, so the submit falls back to the
                    // current user.
                    rblContract.SelectedValue =null;
                    rblmaintenance.SelectedValue = null;
                    rblFunds.SelectedIndex = 0;
                    rblManager.Visible = false;
                    divManager.Visible = false;
                    break;
            }
        }

        protected void rblManager_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item 0 is the self-managed option; any other selection opens divManager so a buyer
            // can be picked from ddlManager.
            if (rblManager.Items[0].Selected)
            {//本人采购
                divManager.Visible = false;
            }
            else
            {//下属采购
                divManager.Visible = true;
            }
        }

       

    }
}
