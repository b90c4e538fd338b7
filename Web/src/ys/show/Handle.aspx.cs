/*
 * Processing screen for approved applications. Staff pick one, may correct its paper settings,
 * then mark it finished with a storage place or returned with a reason; the applicant is then
 * notified by email and/or SMS. Page_Load fills the place list and the approved list once.
 * Selecting a row runs ViewAppDetails, which fills the labels, the download link, the operation
 * records and the notification checkboxes. Queries write into the shared dsinfo and updates into
 * trinfo, so each method reads its results before calling the next one. A non-null StrException on
 * either stops that step with a browser alert.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.ys.show
{
    public partial class Handle : System.Web.UI.Page
    {
        //自定义对象
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSMessageType messagetypeBLL = new GARTATRO.BLL.LSMessageType();

        //自定义变量
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Holds the result of update and email calls. Like dsinfo, each call overwrites it.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();


        //自定义对象
        readonly YS.BLL.YSApplication ys_applicationBLL = new YS.BLL.YSApplication();
        readonly YS.BLL.YSSystem ys_systemBLL = new YS.BLL.YSSystem();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        readonly GARTATRO.BLL.LSEmail emailBLL = new GARTATRO.BLL.LSEmail();
        readonly GARTATRO.BLL.LSSms smsBLL = new GARTATRO.BLL.LSSms();
        /// <summary>
        /// Sends the SMS notices. The value SmsMT returns is not inspected here.
        /// </summary>
        readonly SmsApi sms = new SmsApi();
        #region 页加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // ShowPlace runs before ViewApp, so the place list is ready before any row is chosen.
            // Both bind only on the first request.
            if (!Page.IsPostBack)
            {
                ShowPlace();
                ViewApp();
            }
        }
        #endregion

        #region 获取存放位置
        private void ShowPlace()
        {
            dsinfo = ys_systemBLL.SelectPlace();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                ddlPlace.DataSource = dsinfo.Ds;
                // Only the text field is set, so each item's value equals its place name and
                // ddlPlace.Text later yields that name.
                ddlPlace.DataTextField = "place";
                ddlPlace.DataBind();
                // The prompt is inserted at index 0 after binding. BtCheckClick treats it as "no
                // place chosen".
                ddlPlace.Items.Insert(0, "请选择");
            }
        }
        #endregion

        #region 显示申请列表
        private void ViewApp()
        {
            // Lists every application in the approved state, not only those of the current user.
            dsinfo = ys_applicationBLL.SelectApplicationState("审核通过");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView2.DataSource = dsinfo.Ds;
                GridView2.DataBind();
            }
        }

        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Column 0 carries the application id even though GridView2RowCreated hides it.
            ViewAppDetails(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
        }

        private void ViewAppDetails(string id)
        {
            dsinfo = ys_applicationBLL.SelectApplication(id);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbId.Text = id;
                    lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
                    lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                    lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                    lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                    lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                    lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                    lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();

                    // lbStaffid holds the applicant id for ViewMessage. lbStaffname is used in the
                    // email subject and the SMS values.
                    lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                    lbStaffname.Text = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();

                    BulletedList1.Items.Clear();
                    ListItem lst = new ListItem();
                    lst.Value = dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString();
                    lst.Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString();
                    BulletedList1.Items.Add(lst);

                    // ViewDetails overwrites dsinfo, so every field of the application row must
                    // already be copied into labels at this point.
                    ViewDetails();
                    ViewMessage(lbStaffid.Text.Trim());
                    PanelEdit.Visible = true;
                }
                // Runs whether or not a row was found. This closes the paper editor on every
                // reload, including the refresh after BtEditPaperClick.
                divEditPaper.Visible = false;
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // Downloads the clicked attachment using its stored folder\file value, with the same
            // ys\ prefix as the list page.
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void ViewDetails()
        {
            // Without a selected id, no operation records are loaded.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
                else
                {
                    DataList1.DataSource = dsinfo.Ds;
                    DataList1.DataBind();
                }
            }
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow) //如果是绑定数据行         
            {
                // The global c keeps the old background so that onmouseout can put it back. Only
                // data rows get this.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//当鼠标停留时更改背景色         
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时还原背景色         
            }
        }
        #endregion

        #region 返回
        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }

        private void BackList()
        {
            // Only PanelEdit is hidden. The notification boxes are reset by ViewMessage on the
            // next selection.
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";
            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";
            // A null source empties the operation records list.
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewApp();
        }
        #endregion

        #region 查询申请人的通知方式
        private void ViewMessage(string strStaffid)
        {
            // All three channel boxes are hidden and unchecked, and the contact labels are
            // cleared, so nothing from the previous applicant survives a failed lookup.
            cbEmail.Visible = false;
            cbSMS.Visible = false;
            cbChat.Visible = false;
            cbEmail.Checked = false;
            cbSMS.Checked = false;
            cbChat.Checked = false;

            lbEmail.Text = "";
            lbSMS.Text = "";
            lbChat.Text = "";

            // Looks up the applicant by staff id. The two contact columns read below fill lbEmail
            // and lbSMS only when they are non-blank.
            dsinfo = staffBLL.GetStaffStaffId(strStaffid);
            if (dsinfo.StrException != null)
            {
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    //获取通知号
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString()))
                    {
                        lbEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
                    {
                        lbSMS.Text = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                    }

                    //显示消息通知方式
                    dsinfo = messagetypeBLL.SelectMessageType();
                    // Reusing dsinfo for the message types is only possible because the contact
                    // values were already copied into labels.
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    }
                    else
                    {
                        // Each configured type shows its checkbox. A box is pre-checked only if
                        // its contact is present and no box is checked yet, so the first usable
                        // channel in the returned order wins. Example: SMS listed before email,
                        // with both contacts present, checks only cbSMS.
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            // Message types not matched below are ignored.
                            switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                            {
                                case "邮件":
                                    cbEmail.Visible = true;
                                    if (!string.IsNullOrWhiteSpace(lbEmail.Text))
                                    {
                                        if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                        {
                                            cbEmail.Checked = true;
                                        }
                                    }
                                    break;
                                case "短信":
                                    cbSMS.Visible = true;
                                    if (!string.IsNullOrWhiteSpace(lbSMS.Text))
                                    {
                                        if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                        {
                                            cbSMS.Checked = true;
                                        }
                                    }
                                    break;
                                case "微信":
                                    cbChat.Visible = true;
                                    if (!string.IsNullOrWhiteSpace(lbChat.Text))
                                    {
                                        if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                        {
                                            cbChat.Checked = true;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 提交审核
        /// <summary>
        /// Saves the chosen outcome, notifies the applicant, then returns to the list. If rblState
        /// has no selection, neither case matches and only BackList runs.
        /// </summary>
        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Redirect ends the response, so mg below always comes from the session.
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            string strPlace = "";
            switch (rblState.SelectedValue)
            {
                case "印刷完成":
                    // The prompt item counts as no selection, so the state is not updated until a
                    // real place is chosen.
                    if (string.Equals(ddlPlace.Text, "请选择"))
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择存放位置')</script>");
                        return;
                    }
                    strPlace = ddlPlace.Text;
                    // The state is saved before any notification is sent, so a failed notice does
                    // not undo it.
                    trinfo = ys_applicationBLL.UpdateState(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(), mg.MgId, mg.MgName, strPlace);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // Failures inside MessageFinished only raise an alert; control still reaches
                    // BackList.
                    MessageFinished();
                    break;
                case "退回":
                    // A return needs a reason. It is stored as the remarks and quoted in both
                    // notices.
                    if (string.IsNullOrWhiteSpace(tbRemarks.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在备注栏填写退回原因')</script>");
                        return;
                    }
                    // strPlace is still empty here, so no place is stored for a return.
                    trinfo = ys_applicationBLL.UpdateState(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(), mg.MgId, mg.MgName, strPlace);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    MessageBack();
                    break;
            }
            // Reached after a successful update, or when no outcome was selected. Validation and
            // update failures return earlier and keep the details open.
            BackList();
        }

        /// <summary>
        /// Email goes first, and only when cbEmail is checked and emailBLL.GetEmailName() is
        /// non-blank. If the email fails, the method returns before any SMS is sent.
        /// </summary>
        private void MessageFinished()
        {
            //邮件通知
            if (cbEmail.Checked && !string.IsNullOrWhiteSpace(emailBLL.GetEmailName()))
            {
                string strSubject = lbStaffname.Text + @"，您的印刷申请已完成";
                StringBuilder strMessage = new StringBuilder();
                strMessage.Append(@"<DIV style=""FONT-SIZE: 14px"">");
                // The material name and place are HTML-encoded because they go into an HTML body.
                strMessage.Append(@"您申请印刷的材料：" + HttpUtility.HtmlEncode(lbName.Text) + "已完成，存放位置：" + HttpUtility.HtmlEncode(ddlPlace.Text) + @"。请及时取回。 ");
                strMessage.Append(@"<BR><BR>");
                strMessage.Append(@"&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; ");
                // Timestamp for the signature line, formatted with mg.Cu().
                strMessage.Append(DateTime.Now.ToString(mg.Cu()));
                strMessage.Append(@"</DIV>");
                trinfo = emailBLL.ToEmail(lbEmail.Text.Trim(), strSubject, strMessage.ToString());
                if (trinfo.StrException != null)
                {
                    // Every alert on this page uses the same type and an empty key, so
                    // ClientScriptManager keeps only the first one registered in a request.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            //短信通知
            if (cbSMS.Checked)
            {
                string strPhone = lbSMS.Text.Trim();
                // SMS needs an 11-digit number starting with 1 and a positive LSPublicBLL.Rows
                // result for ls_smslist with status T. Otherwise no SMS is sent and no alert is
                // shown.
                if (Regex.IsMatch(strPhone, "^1\\d{10}$") && LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
                {
                    dsinfo = smsBLL.SelectSmsNotice("文印完成通知");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    else
                    {
                        // Without a template row, no SMS is sent.
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string SmsName = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();//短信标题
                            string SmsTemp = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();//完成模板
                            string SmsSign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();//短信签名

                            string strFdname = lbName.Text.Trim();
                            // Names over 20 characters become their first 16 plus "...", so 25
                            // characters give 19. Shorter non-empty names get a trailing 。 unless
                            // they already end with one; an empty name becomes 无。.
                            if (strFdname.Length > 20)
                            {
                                strFdname = strFdname.Substring(0, 16) + "...";
                            }
                            else if (strFdname.Length > 0)
                            {
                                if (!strFdname.Substring(strFdname.Length - 1, 1).EndsWith("。"))
                                {
                                    strFdname = strFdname + "。";
                                }
                            }
                            else
                            {
                                strFdname = "无。";
                            }
                            // ASCII commas are sent as full-width commas.
                            strFdname = strFdname.Replace(',', '，');
                            // Template values in order: applicant name, material name, storage
                            // place.
                            string[] values = new string[] { lbStaffname.Text, strFdname, ddlPlace.Text };

                            //发送短信
                            sms.SmsMT(values, strPhone, SmsTemp, SmsSign, SmsName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like MessageFinished but uses the return template and the remarks as the reason.
        /// An email failure here also skips the SMS.
        /// </summary>
        private void MessageBack()
        {
            //邮件通知
            if (cbEmail.Checked && !string.IsNullOrWhiteSpace(emailBLL.GetEmailName()))
            {
                string strSubject = lbStaffname.Text + @"，您的印刷申请已退回";
                StringBuilder strMessage = new StringBuilder();
                strMessage.Append(@"<DIV style=""FONT-SIZE: 14px"">");
                strMessage.Append(@"您的印刷材料申请：" + HttpUtility.HtmlEncode(lbName.Text) + @"，因" + HttpUtility.HtmlEncode(tbRemarks.Text.Trim()) + "被退回。详情请登录查看。 ");
                strMessage.Append(@"<BR><BR>");
                strMessage.Append(@"&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; ");
                // Unlike MessageFinished, the timestamp uses DateTime's default formatting.
                strMessage.Append(DateTime.Now);
                strMessage.Append(@"</DIV>");
                trinfo = emailBLL.ToEmail(lbEmail.Text.Trim(), strSubject, strMessage.ToString());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            //短信通知
            if (cbSMS.Checked)
            {
                string strPhone = lbSMS.Text.Trim();
                if (Regex.IsMatch(strPhone, "^1\\d{10}$") && LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
                {
                    dsinfo = smsBLL.SelectSmsNotice("文印退回通知");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    else
                    {
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            string SmsName = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();//短信标题
                            string SmsTemp = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();//退回模板
                            string SmsSign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();//短信签名

                            string strFdname = lbName.Text.Trim();
                            // Names over 18 characters keep 14 plus "...", so 20 give 17. A
                            // shorter non-empty name not ending in a full-width comma gets an
                            // ASCII comma, which the Replace below makes full-width. An empty name
                            // stays empty.
                            if (strFdname.Length > 18)
                            {
                                strFdname = strFdname.Substring(0, 14) + "...";
                            }
                            else if (strFdname.Length > 0)
                            {
                                if (!strFdname.Substring(strFdname.Length - 1, 1).EndsWith("，"))
                                {
                                    strFdname = strFdname + ",";
                                }
                            }
                            strFdname = strFdname.Replace(',', '，');

                            // The reason from tbRemarks gets the same length and comma treatment
                            // as the name.
                            string strText = tbRemarks.Text.Trim();
                            if (strText.Length > 18)
                            {
                                strText = strText.Substring(0, 14) + "...";
                            }
                            else if (strText.Length > 0)
                            {
                                if (!strText.Substring(strText.Length - 1, 1).EndsWith("，"))
                                {
                                    strText = strText + ",";
                                }
                            }
                            strText = strText.Replace(',', '，');

                            // Values in order: applicant name, shortened material name, shortened
                            // reason.
                            string[] values = new string[] { lbStaffname.Text, strFdname, strText };
                            sms.SmsMT(values, strPhone, SmsTemp, SmsSign, SmsName);
                        }
                    }
                }
            }
        }
        #endregion

        #region 修改——打开+修改
        /// <summary>
        /// Opens the paper editor filled with the current label values. Setting a RadioButtonList's
        /// Text selects the item with that value, so the labels must hold values that exist in
        /// those lists.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            divEditPaper.Visible = true;
            rblPagetype.Text = lbPagetype.Text;
            rblPagedouble.Text = lbPagedouble.Text;
            tbCopyiesnumber.Text = lbCopyiesnumber.Text;
            tbEachnumber.Text = lbEachnumber.Text;
        }

        protected void BtEditPaperClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Both radio lists need a choice before the counts are parsed.
            if (string.IsNullOrWhiteSpace(rblPagetype.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择纸张规格')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(rblPagedouble.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择是否双面印刷')</script>");
                return;
            }
            // Any exception here gives the same format alert and leaves the editor open. This
            // covers non-numeric or out-of-range counts and errors from UpdatePaper itself.
            try
            {
                trinfo = ys_applicationBLL.UpdatePaper(lbId.Text, mg.MgId, mg.MgName, rblPagetype.SelectedValue, rblPagedouble.SelectedValue,
                    Convert.ToInt32(tbEachnumber.Text.Trim(), mg.Cu()), Convert.ToInt32(tbCopyiesnumber.Text.Trim(), mg.Cu()));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查格式')</script>");
                return;
            }
            // On success, ViewAppDetails reloads the details, which also closes the editor.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                //刷新
                ViewAppDetails(lbId.Text);
            }
        }
        #endregion

        /// <summary>
        /// Rebinds the approved list without touching the detail panel.
        /// </summary>
        protected void Button1Click(object sender, EventArgs e)
        {
            ViewApp();
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column in every row type. The width below still counts it, so 5 cells
            // give 20% each, including the hidden one.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int width = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                // mg is only loaded from the session in click handlers, so rows created earlier
                // format with the field's initial instance.
                e.Row.Cells[j].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
