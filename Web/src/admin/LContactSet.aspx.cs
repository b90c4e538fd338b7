/*
 * Serves an admin page for notification settings: which channels are enabled and in what order,
 * SMS provider accounts and per-module SMS templates, WeChat app credentials and templates, and
 * the outgoing mail account. On first load it fills the channel grid and shows only the settings
 * tables for enabled channels, builds both module dropdowns, then loads each channel's current
 * settings and notice grids. The module dropdowns must be filled before the SMS and WeChat loaders
 * run, because those loaders fill category lists and grids only when a module exists. Each save or
 * delete handler calls a business-layer method, shows its exception text in a browser alert, and
 * otherwise re-reads the affected data.
 */
using System;
using System.Linq;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Data.SqlClient;

namespace Web.admin
{
    public partial class LContactSet : System.Web.UI.Page
    {
        /// <summary>
        /// Helper whose Cu() supplies the culture passed to every number conversion and formatting
        /// call on this page.
        /// </summary>
        readonly Mg mg = new Mg();
        readonly LSMessageType messagetypeBLL = new LSMessageType();
        readonly LSSms smsBLL = new LSSms();
        readonly LSEmail emailBLL = new LSEmail();
        readonly LSOA01 OA01BLL = new LSOA01();
        /// <summary>
        /// Shared by every read on the page: each loader overwrites it with its latest result
        /// before checking StrException.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Shared by every save and delete handler: each overwrites it with the latest
        /// business-layer result before checking StrException.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly LSWechat ls_wechatBLL = new LSWechat();
        readonly LSPublic LSPublicBLL = new LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, so postbacks keep the values the user typed instead
            // of reloading them from storage.
            if (!Page.IsPostBack)
            {
                // Runs first because it decides which of the SMS, WeChat and mail tables are
                // visible.
                ViewMessage();
                // Must precede ViewSmsname and the check below, both of which test whether the
                // module dropdowns have items.
                ViewModular();
                ViewSmsname();
                ViewEmaiLset();
                ViewWechat();
                if (ddlWechatmodular.Items.Count > 0)
                {
                    ViewTemplateCategoriesWechat(ddlWechatmodular.SelectedValue);
                    ViewWechatNotice();
                }
            }
        }

        //查短信服务商名称
        void ViewSmsname()
        {
            // Passing "T" asks for the provider marked active; a blank result means no provider is
            // active, and the SMS notice table is hidden.
            lbSMSname.Text = smsBLL.GetSmsName("T");
            if (!string.IsNullOrWhiteSpace(lbSMSname.Text))
            {
                // Setting Text on the dropdown selects the item whose value matches the stored
                // provider name, so the settings load below reads that provider's row.
                ddlCom.Text = lbSMSname.Text;
                ViewSmsSetDdlCom(); 
                tableSMSNotice.Visible = true;
                if (ddlSMSmodular.Items.Count > 0)
                {
                    ViewTemplateCategories(ddlSMSmodular.SelectedValue);
                    ViewSmsNotice();
                }
            }
            else
            {
                tableSMSNotice.Visible = false;
            }
        }

        //查系统组件
        void ViewModular()
        {
            // Only the codes "wx", "ys" and "cg" get a display name and a list entry; any other
            // code is skipped.
            string[] arry = OA01BLL.ComponentsBL();
            for (int i = 0; i < arry.Length; i++)
            {
                // The same ListItem is added to both the SMS and the WeChat module dropdowns.
                ListItem li = new ListItem();
                switch (arry[i])
                {
                    case "wx":
                        li.Text = "网络报修系统";
                        li.Value = arry[i];
                        ddlSMSmodular.Items.Add(li);
                        ddlWechatmodular.Items.Add(li);
                        break;
                    case "ys":
                        li.Text = "文印管理系统";
                        li.Value = arry[i];
                        ddlSMSmodular.Items.Add(li);
                        ddlWechatmodular.Items.Add(li);
                        break;
                    case "cg":
                        li.Text = "采购管理系统";
                        li.Value = arry[i];
                        ddlSMSmodular.Items.Add(li);
                        ddlWechatmodular.Items.Add(li);
                        break;
                    default:
                        break;
                }
            }
        }

        //查通知类别
        void ViewTemplateCategories(string strModular)
        {
            // Clears the list first so switching modules never leaves the previous module's
            // categories behind; an unknown module code leaves it empty.
            ddlSMStemplatecategories.Items.Clear();
            switch (strModular)
            {
                case "wx":
                    ddlSMStemplatecategories.Items.Add("维修处理通知");
                    ddlSMStemplatecategories.Items.Add("报修发布通知");
                    ddlSMStemplatecategories.Items.Add("维修评价通知");
                    break;
                case "ys":
                    ddlSMStemplatecategories.Items.Add("文印完成通知");
                    ddlSMStemplatecategories.Items.Add("文印退回通知");
                    break;
                case "cg":
                    ddlSMStemplatecategories.Items.Add("采购申请审核通知");
                    break;
                default:
                    break;
            }
        }

        //保存短信设置
        protected void BtSubClick(object sender, EventArgs e)
        {
            // The status column holds "T" for enabled and an empty string for disabled, matching
            // the "T" check in ViewSmsSetDdlCom.
            string strStatus = "";
            if (cbStatus.Checked)
            {
                strStatus = "T";
            }
            
            // Updates when ls_smslist already has a row for this provider name and inserts
            // otherwise, so each provider keeps one settings row.
            if (LSPublicBLL.Rows("ls_smslist", "smsname", ddlCom.Text.Trim()) > 0)
            {
                trinfo = smsBLL.UpdateSmsSet(tbUserid.Text.Trim(), tbPassword.Text.Trim(), strStatus, tbChannel.Text.Trim(), tbSign.Text.Trim(), ddlCom.Text.Trim());
            }
            else
            {
                trinfo = smsBLL.InsSms(tbUserid.Text.Trim(), tbPassword.Text.Trim(), strStatus, tbChannel.Text.Trim(), tbSign.Text.Trim(), ddlCom.Text.Trim());
            }

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                // Reloads the selected provider's fields, then re-reads the active provider, which
                // can change the label, the dropdown and the visibility of the SMS notice table.
                ViewSmsSetDdlCom();
                ViewSmsname();
                if(ddlSMSmodular.Items.Count > 0 && !string.IsNullOrEmpty(lbSMSname.Text))
                {
                    ViewTemplateCategories(ddlSMSmodular.SelectedValue);
                }
            }
        }

        //添加短信通知模板
        protected void BtSMSNoticeClick(object sender, EventArgs e)
        {
            // The provider comes from the label, which holds the active provider, not from the
            // provider dropdown.
            trinfo = smsBLL.InsSmsNotice(ddlSMSmodular.SelectedValue,ddlSMStemplatecategories.SelectedValue, lbSMSname.Text, tbSMStemplate.Text.Trim(), tbSMSNoticeSign.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                ViewSmsNotice();
            }
        }

        protected void DdlSMSmodularSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTemplateCategories(ddlSMSmodular.SelectedValue);
        }


        //删除通知行
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 holds the notice id; it is hidden in GridView1RowCreated but still read
            // here and parsed as an integer.
            trinfo = smsBLL.DelSmsNotice(Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text.Trim(), mg.Cu()));
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                ViewSmsNotice();
            }
        }
        //通知笔录
        void ViewSmsNotice()
        {
            dsinfo = smsBLL.SelectSmsNotice();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                GridView1.DataSource = dsinfo.Ds.Tables[0];
                GridView1.DataBind();
            }
        }
        //微信通知笔录
        void ViewWechatNotice()
        {
            dsinfo = ls_wechatBLL.SelectWechatNotice();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                gvWechat.DataSource = dsinfo.Ds.Tables[0];
                gvWechat.DataBind();
            }
        }
        //短信通知
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column used by GridView1RowDeleting.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, hidden one included: with 6 cells each gets width
            // 16%, leaving the row short of 100%.
            int intWidth = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + intWidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Keeps the row's previous background in the page-level script variable c so the
                // mouseout handler can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        
        protected void BtTemplateClick(object sender, EventArgs e)
        {
            // Shows a sample template for the chosen category. The two provider names matched use
            // different placeholder styles, ${code}, ${code2}... or {1}, {2}...; any other
            // provider name leaves the label unchanged, while an unknown category clears it.
            switch (ddlSMStemplatecategories.SelectedValue)
            {
                case "维修处理通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "您提交的报修，由${code}处理，处理进度：${code2}，更新内容：${code3}。详情请登录查看。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "您提交的报修，由{1}处理，处理进度：{2}，更新内容：{3}。详情请登录查看。";
                            break;
                        default:
                            break;
                    }
                    break;
                case "报修发布通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "接单通知：报修单号：${code}，工作任务：${code2}。请及时登录接单。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "接单通知：报修单号：{1}，工作任务：{2}。请及时登录接单。";
                            break;
                        default:
                            break;
                    }
                    break;
                case "维修评价通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}您好，您提交的报修已经处理完成，请登录后打开“报修查询”，给本次维修作出评价。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}您好，您提交的报修已经处理完成，请登录后打开“报修查询”，给本次维修作出评价。";
                            break;
                        default:
                            break;
                    }
                    break;
                case "文印完成通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}：您申请印刷的材料：${code2}已完成，存放位置：${code3}。请及时取回。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}：您申请印刷的材料：{2}已完成，存放位置：{3}。请及时取回。";
                            break;
                        default:
                            break;
                    }
                    break;
                case "文印退回通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}：您的印刷材料申请：${code2}因${code3}被退回，详情请登录查看。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}：您的印刷材料申请：{2}因{3}被退回，详情请登录查看。";
                            break;
                        default:
                            break;
                    }
                    break;
                case "采购申请审核通知":
                    switch (lbSMSname.Text)
                    {
                        case "百度":
                            lbTemplate.Text = "${code}，有需要您审核的采购申请：采购事由：${code2}，预估金额：${code3}，申请人：${code4}，所属机构：${code5}，申请时间：${code6}。详情请登录查看。";
                            break;
                        case "腾讯":
                            lbTemplate.Text = "{1}，有需要您审核的采购申请：采购事由：{2}，预估金额：{3}，申请人：{4}，所属机构：{5}，申请时间：{6}。详情请登录查看。";
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    lbTemplate.Text = "";
                    break;
            }
        }


        //插入/更新通知方式
        protected void BtMessagetypeClick(object sender, EventArgs e)
        {
            // The order dropdown text is parsed as an integer; the business layer decides whether
            // this inserts or updates the channel entry.
            trinfo = messagetypeBLL.UpdateMessageType(ddlMessagetype.Text, Convert.ToInt32(ddlOrder.Text, mg.Cu()));
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                ViewMessage();
            }
        }

        //删除通知方式
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 of GridView2 is the channel name, passed as the key to delete.
            trinfo = messagetypeBLL.DelMessage(GridView2.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                ViewMessage();
            }
        }
        //通知方式显示
        void ViewMessage()
        {
            dsinfo = messagetypeBLL.SelectMessageType();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                GridView2.DataSource = dsinfo.Ds.Tables[0];
                GridView2.DataBind();

                //筛选出通知方式
                string[] strarry = dsinfo.Ds.Tables[0].AsEnumerable().
                    Select(d => d.Field<string>("messagetype")).ToArray();
                if (strarry.Contains("短信"))
                {
                    tableSMS.Visible = true;
                }
                else
                {
                    tableSMS.Visible = false;
                }
                if (strarry.Contains("微信"))
                {
                    tableWechat.Visible = true;
                }
                else
                {
                    tableWechat.Visible = false;
                }
                if (strarry.Contains("邮件"))
                {
                    tableEmail.Visible = true;
                }
                else
                {
                    tableEmail.Visible = false;
                }
            }            
        }

        protected void DdlComSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewSmsSetDdlCom();
        }

        //查邮件设置
        void ViewEmaiLset()
        {
            // Only the first row is used; with no rows the fields keep what they already hold. The
            // password field is never filled from storage.
            DataTable dt = emailBLL.SelectEmailSet();
            if (dt.Rows.Count > 0)
            {
                tbEmailname.Text = dt.Rows[0]["emailname"].ToString();
                tbUsername.Text = dt.Rows[0]["username"].ToString();                
                tbSmtpname.Text = dt.Rows[0]["smtpname"].ToString();
                tbSmtpport.Text = dt.Rows[0]["smtpport"].ToString();
                tbEmailsign.Text = dt.Rows[0]["emailsign"].ToString();
                TbTestEmail.Text = dt.Rows[0]["testemail"].ToString();
                TbTestNote.Text = dt.Rows[0]["testnote"].ToString();
                TbTestTime.Text = dt.Rows[0]["testtime"].ToString();
            }
        }

        //查询短信设置
        void ViewSmsSetDdlCom()
        {
            // Loads the row for the provider in the dropdown; with no row the fields keep their
            // previous values, and the password box is never refilled.
            dsinfo = smsBLL.SelectSmsSet(ddlCom.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    tbUserid.Text = dsinfo.Ds.Tables[0].Rows[0]["userid"].ToString().Trim();
                    tbChannel.Text = dsinfo.Ds.Tables[0].Rows[0]["channel"].ToString().Trim();
                    tbSign.Text = dsinfo.Ds.Tables[0].Rows[0]["sign"].ToString().Trim();
                    // Only an exact "T", after trimming, checks the box; any other value, empty
                    // included, unchecks it.
                    if (dsinfo.Ds.Tables[0].Rows[0]["status"].ToString().Trim() == "T")
                    {
                        cbStatus.Checked = true;
                    }
                    else
                    {
                        cbStatus.Checked = false;
                    }
                }
            }
        }

        //修改邮件设置
        protected void BtSubEmailClick(object sender, EventArgs e)
        {
            // The password box is sent as typed; since ViewEmaiLset never fills it, saving with it
            // blank passes an empty password to the business layer.
            trinfo = emailBLL.UpdateEmailSet(tbEmailname.Text.Trim(),tbUsername.Text.Trim(), tbPasswd.Text.Trim(), tbSmtpname.Text.Trim(),
                tbSmtpport.Text.Trim(), tbEmailsign.Text.Trim(),
                TbTestEmail.Text.Trim(), TbTestNote.Text.Trim(), TbTestTime.Text.Trim());

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                // On success the alert is shown and the method returns, so the reload below runs
                // only when no row changed.
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
                    return;
                }
                ViewEmaiLset();
            }
        }

        //查微信设置
        void ViewWechat()
        {
            dsinfo = ls_wechatBLL.SelectWechat();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    tbOpenAppID.Text = dsinfo.Ds.Tables[0].Rows[0]["open_appid"].ToString();
                    tbAppID.Text= dsinfo.Ds.Tables[0].Rows[0]["appid"].ToString();
                    tbDomain.Text = dsinfo.Ds.Tables[0].Rows[0]["domain"].ToString();
                    // The secret boxes are always blanked after a load, so secrets are never sent
                    // back to the browser.
                    tbAppSecret.Text = "";
                    tbOpenAppSecret.Text = "";
                    // The WeChat notice table is shown only when an app id is stored; with no
                    // settings row its visibility is left as it was.
                    if (!string.IsNullOrWhiteSpace(tbAppID.Text))
                    {
                        tbWechatNotice.Visible = true;
                    }
                    else
                    {
                        tbWechatNotice.Visible = false;
                    }
                }
            }
        }

        //修改微信设置
        protected void BtWechatClick(object sender, EventArgs e)
        {
            // Sends both secrets as typed, so after ViewWechat blanks them a save must re-enter
            // them or send empty values.
            trinfo = ls_wechatBLL.InsWechat(tbAppID.Text.Trim(), tbAppSecret.Text.Trim(), tbOpenAppID.Text.Trim(), tbOpenAppSecret.Text.Trim(), tbDomain.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                ViewWechat();
            }
        }
        //微信模板明细
        protected void DdlWechatmodularSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTemplateCategoriesWechat(ddlWechatmodular.SelectedValue);
        }

        //查询微信模板类别
        void ViewTemplateCategoriesWechat(string strModular)
        {
            ddlWechattemplatecategories.Items.Clear();
            switch (strModular)
            {
                case "wx":
                    ddlWechattemplatecategories.Items.Add("维修处理通知");
                    ddlWechattemplatecategories.Items.Add("报修发布通知");
                    ddlWechattemplatecategories.Items.Add("维修评价通知");
                    break;
                case "ys":
                    ddlWechattemplatecategories.Items.Add("文印完成通知");
                    ddlWechattemplatecategories.Items.Add("文印退回通知");
                    break;
                case "cg":
                    ddlWechattemplatecategories.Items.Add("采购申请审核通知");
                    break;
                default:
                    break;
            }
        }

        //微信关键字明细
        protected void BtWechatTemplateClick(object sender, EventArgs e)
        {
            // Only the repair-handling category has a keyword hint; every other category clears
            // the label.
            switch (ddlWechattemplatecategories.SelectedValue)
            {
                case "维修处理通知":
                    lbWechatTemplate.Text = "关键字依次为：报修内容、报修人、报修时间、维修人、处理状态。参考模板编号：OPENTM407429121";
                    break;
                case "报修发布通知":
                    lbWechatTemplate.Text = "";
                    break;
                case "维修评价通知":
                    lbWechatTemplate.Text = "";
                    break;
                case "文印完成通知":
                    lbWechatTemplate.Text = "";
                    break;
                case "文印退回通知":
                    lbWechatTemplate.Text = "";
                    break;
                default:
                    lbWechatTemplate.Text = "";
                    break;
            }
        }

        //添加微信通知模板
        protected void BtWechatNoticeClick(object sender, EventArgs e)
        {
            trinfo = ls_wechatBLL.Ins(ddlWechatmodular.SelectedValue
                ,ddlWechattemplatecategories.SelectedValue,tbWechattemplate.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                ViewWechatNotice();
            }
        }

        //删除微信通知行
        protected void GvWechatRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 of gvWechat is passed as a string key to delete the template row.
            trinfo = ls_wechatBLL.Del(gvWechat.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                ViewWechatNotice();
            }
        }
        //微信通知行样式
        protected void GvWechatRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // No column is hidden here, so with 4 cells each gets 25%; column 0 stays visible
            // because it shows the channel name.
            int intWidth = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + intWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
