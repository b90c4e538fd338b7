/*
 * Lets the user whose id is in the session's mg object build and submit one purchase application.
 * Every handler shares the application number held in lbIouid. Saving a title either creates the
 * record (GetCgId, then InsApplication) or rewrites the title of an existing one, and item rows
 * can only be added once lbIouid holds a number. Uploaded attachments go into a check box list: at
 * submit, checked names are joined with '|' and stored, and unchecked files are deleted.
 * Submitting writes the total from lbCount, asks GetCheckDcided whether the submitter's own step
 * is a review or an approval, records that step, sends a message and redirects to the search page.
 */
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.m.cg.application
{
    /// <summary>
    /// 采购申请
    /// </summary>
    public partial class Application : Page
    {
        readonly CGCheck checkBLL = new CGCheck();
        readonly CgClass CgC = new CgClass();
        readonly CGApplication applicationBLL = new CGApplication();
        /// <summary>
        /// dsinfo and trinfo hold the most recent query or update result. BtCheckClick reads trinfo
        /// after AppCheck has reassigned it.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// A fresh instance is made on each request. Page_Load copies Session["mg"] into it only on
        /// the first request, so postback handlers that need MgId reload it themselves.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// Filled in BtCheckClick from the checked attachment names. It starts empty on every
        /// request, so names never carry over between submits.
        /// </summary>
        string strFileIsSelected = "";

        /// <summary>
        /// Passed to each UploadFile call together with the application number.
        /// </summary>
        readonly string FileType = "app";
        /// <summary>
        /// type and role hold the same value but feed different parameters: role goes to
        /// GetCheckDcided, GetChecker and Up, and type goes to Up and SendMessageApp0.
        /// </summary>
        readonly string type = "申请";
        readonly string role = "申请";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the response by default, so the cast below is not reached
                // when the session value is missing.
                if (Session["mg"] == null)
                    Response.Redirect("/m/Default.aspx");
                mg = (Mg)Session["mg"];
                //接收申请单号
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    // A number in the query string opens an existing application for editing.
                    // Without one the page starts blank, and the number is created when the title
                    // is saved.
                    lbIouid.Text = Request.QueryString["iouid"];
                    Show();
                }
                
                CgC.SetUnit(ddlUnit);
            }
        }

        //显示
        private void Show()
        {
            // Loads the header row for lbIouid. If no row comes back, the title and attachment
            // list are left untouched.
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbIouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // If the row's staffid differs from mg.MgId, the script sends the browser back to
                // the search page and Response.End stops the rest of this request.
                if (dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString() != mg.MgId)
                {
                    Response.Write("<script>alert('这不是您的申请。');window.location.href='ApplicationSearch.aspx'</script>");
                    Response.End();
                }
                tbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                // Cleared before refilling so that calling Show again does not duplicate entries.
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // Attachment names are stored as one '|'-separated string; for example
                    // "a.jpg|b.pdf" becomes two list items.
                    string[] name = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < name.Length; i++)
                    {
                        cblFileList.Items.Add(name[i]);
                        // Every stored attachment starts checked, so a submit keeps it; unchecking
                        // one makes BtCheckClick delete that file. If a name appears twice,
                        // FindByValue returns the first match both times, so the later duplicate
                        // stays unchecked.
                        cblFileList.Items.FindByValue(name[i]).Selected = true;
                    }
                }
            }
        }

        //上传附件
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // Files are filed under the current text of lbIouid, the number created when the title
            // was saved.
            CgC.UploadFile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
                lbFileNameList.Visible = true;
        }

        //添加标题
        protected void BtAddTitleClick(object sender, EventArgs e)
        {
            // Session is checked again here because postbacks skip the check in Page_Load.
            if (Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = (Mg)Session["mg"];

            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                // No number yet means a new application. A number is generated and, if one comes
                // back, the header row is inserted with the staff fields from the session and the
                // current time.
                if (string.IsNullOrWhiteSpace(lbIouid.Text))
                {
                    lbIouid.Text = applicationBLL.GetCgId();
                    if (!string.IsNullOrWhiteSpace(lbIouid.Text))
                    {
                        trinfo = applicationBLL.InsApplication(lbIouid.Text, mg.MgId, mg.MgName, mg.MgdDep, tbTitle.Text.Trim(), DateTime.Now);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        ShowAppList();
                    }
                }
                else
                {
                    if (applicationBLL.GetState(lbIouid.Text) != "编辑")
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='ApplicationSearch.aspx'</script>");
                    // An existing number only has its title rewritten.
                    trinfo = applicationBLL.UpdateApplication(tbTitle.Text.Trim(), lbIouid.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // A SuccessRows value of 0 means no row changed, and that is reported as a
                    // failed submit.
                    if (trinfo.SuccessRows > 0)
                        ShowAppList();
                    else
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                }
                // Once a non-blank title is accepted, the page switches from the title panel to
                // the item panel and shows the trimmed title.
                plAdd.Visible = false;
                pnList.Visible = true;
                lbTitle.Text = tbTitle.Text.Trim();
            }
            else
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写采购事由')</script>");
        }

        //添加物品项
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // '--' is the placeholder entry, so it counts as no unit chosen.
            if (ddlUnit.SelectedValue == "--")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择计量单位。')</script>");
                return;
            }
            decimal dNum;
            decimal dPrice;
            try
            {
                // Both values are parsed with mg.Cu() as the format provider. Any parse failure,
                // such as "abc" or an empty box, goes to the catch and nothing is saved.
                dNum = Convert.ToDecimal(tbNumber.Text.Trim(), mg.Cu());
                dPrice = Convert.ToDecimal(tbPrice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }            
            // Items are attached to the application number, so without a saved title this handler
            // adds nothing and shows no message.
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                trinfo = applicationBLL.InsAppList(lbIouid.Text, tbProject.Text.Trim(), dNum, dPrice, ddlUnit.Text, tbUser.Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Inputs are reset for the next item, and the unit goes back to the placeholder.
                tbProject.Text = "";
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";
                ddlUnit.SelectedValue = "--";
                ShowAppList();
            }
        }

        //显示
        private void ShowAppList()
        {
            // lbCount receives the plan total from GetPlanSum. BtCheckClick later parses this
            // label as the amount to submit, so it has to be refreshed after every item change.
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                lbCount.Text = (applicationBLL.GetPlanSum(lbIouid.Text)).ToString();
                DataList1.DataSource = applicationBLL.SelectAppList(lbIouid.Text);
                DataList1.DataBind();
            }
        }

        //提交
        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = (Mg)Session["mg"];
            //是否有上传图片，没有点确认上传
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
                CgC.UploadFile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            //获取选中的文件名称
            if (cblFileList.Items.Count > 0)
            {
                // Checked names are joined and unchecked files are deleted. For example, with a
                // (checked), b (unchecked) and c (checked), the result is "a|c" and b is deleted.
                // With an empty list the string stays empty.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                        strFileIsSelected += cblFileList.Items[i].Text + "|";
                    //删除未选中、要删除的图片
                    else
                        CgC.DelFile(lbIouid.Text, cblFileList.Items[i].Text);
                }
                // Drops the separator left after the last name.
                strFileIsSelected = strFileIsSelected.TrimEnd('|');
            }
            // The total comes from the label filled by ShowAppList, not from a fresh query.
            decimal dCount = Convert.ToDecimal(lbCount.Text, mg.Cu());
            if (dCount > 0)
            {
                //更新申请表
                trinfo = applicationBLL.UpdateApplication(lbIouid.Text, dCount, strFileIsSelected);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //查询是否需要审批
                string strChecking = checkBLL.GetCheckDcided(lbIouid.Text, role, mg.MgId);
                if (strChecking != string.Empty)
                {
                    // The department is passed into the review step. If it is empty, the switch is
                    // skipped as well.
                    string strDepartmetn = applicationBLL.GetDepartment(lbIouid.Text);
                    if (strDepartmetn != string.Empty)
                    {
                        //需要审核
                        switch (strChecking)
                        {
                            // For '待审核', the submitter's own review is recorded through AppCheck.
                            case "待审核":
                                AppCheck(lbIouid.Text, strDepartmetn, mg.MgId, dCount);
                                // AppCheck writes its outcome into the trinfo field and has
                                // already shown any alert. This check therefore only stops the
                                // redirect when one of its trinfo calls reported an exception.
                                if (trinfo.StrException != null)
                                {
                                    return;
                                }
                                break;
                            //需要审批
                            case "待审批":
                                // For '待审批', the approval entry is marked as passed for this user
                                // with an empty note. Any other value falls through without a
                                // step.
                                trinfo = applicationBLL.UpdateAppCheck1(lbIouid.Text, mg.MgId, "审批通过", "");
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    return;
                                }
                                break;
                        }
                    }
                }
                // Redirect ends the response, so the message is sent before the page is left.
                CgC.SendMessageApp(lbIouid.Text);
                Response.Redirect("ApplicationSearch.aspx");
            }
            else
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
        }

        //申请人提交申请后依据规则匹配审核、审批
        private void AppCheck(string strAppiouid, string strDepartmetn, string strCheckerid, decimal dCount)
        {
            // The submitter's entry is recorded as '审核通过' with an empty note. If that fails, the
            // application state is left unchanged.
            trinfo = checkBLL.Up(strAppiouid, strCheckerid, "审核通过", "", role, strDepartmetn, type);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //如果申请任务只有申请人的审核，则更改申请表状态为审核通过
            if (checkBLL.GetChecker(strAppiouid, role) == strCheckerid)
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核通过");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //申请计划数量+
                string strIsCorrect = applicationBLL.Sqgl(strAppiouid, dCount);
                if (!string.IsNullOrWhiteSpace(strIsCorrect))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strIsCorrect + "')</script>");
                    return;
                }
            }
            else
            {
                // Other reviewers remain, so the state becomes '审核中' and SendMessageApp0 is called
                // with '待审核'.
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //发送消息
                CgC.SendMessageApp0(strAppiouid, type, "待审核");
            }
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Clears every session value before returning to the start page, so later session
            // checks on any page send the user back there too.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The row's hidden lbId label gives the item id. The handler does not look at the
            // command name, so any command raised from a row deletes that item.
            trinfo = applicationBLL.DelAppList(((Label)e.Item.FindControl("lbId")).Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Refreshes the total and the list so lbCount matches the remaining items.
            ShowAppList();
        }
    }
}
