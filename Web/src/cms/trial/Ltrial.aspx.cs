/*
 * Lets a signed-in administrator list trial applications, open one for editing, change its state,
 * notify the applicant and delete checked rows. Each entry point rereads Session["mg"] because
 * page fields such as mg, nPage and dsinfo start fresh on every request. ViewList fills the paged
 * GridView from CMSSofttrialapplyBLL.Select. The select and delete handlers both take the record
 * id from the grid's second cell, which GridView1RowCreated hides. Button2Click saves the chosen
 * state, sends the result by email or SMS according to the stored contact type, then rebinds the
 * list and runs the client function btnclose through Literal1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
namespace Web.cms.trial
{
    public partial class Ltrial : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSEmail LsEmailBLL = new GARTATRO.BLL.LSEmail();
        /// <summary>
        /// Rows per page, set by ViewList from the query string or from DdlNum.
        /// </summary>
        private int PageRows;//每页记录数
        /// <summary>
        /// Page number from the Page query value; it is read only on first load, so it stays 0 on
        /// postbacks.
        /// </summary>
        private int nPage;//现在页码
        #region//页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                //验证用户是否合法进入
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the request, so the lines below run
                    // only when a session value exists.
                    Response.Redirect("Default.aspx");
                }
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
                //获得当前页码
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
                ViewList();
            }
        }
        #endregion
        protected void Button2Click(object sender, EventArgs e)
        {
            //验证用户是否合法进入
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only the activated state needs days, address and password; every other state uses
            // the shorter UpTrialInfo overload without them.
            if (string.Equals(DdlState.SelectedItem.Text, "已开通"))
            {
                if (string.IsNullOrWhiteSpace(TbDays.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('试用天数不能为空。')</script>");
                    return;
                }
                if (string.IsNullOrWhiteSpace(TbTrialAdd.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('试用地址不能为空。')</script>");
                    return;
                }
                if (string.IsNullOrWhiteSpace(TbTrialPsd.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('管理密码不能为空。')</script>");
                    return;
                }
                // Address and password are stored HTML-encoded, while the email and SMS texts
                // below are built from the raw trimmed input.
                string TbTrialAdd1 = HttpUtility.HtmlEncode(TbTrialAdd.Text.Trim());
                string TbTrialPsd1 = HttpUtility.HtmlEncode(TbTrialPsd.Text.Trim());
                int days;
                // Convert.ToInt32 throws on text such as 7.5 or a value beyond Int32 range, and
                // any exception here becomes the whole-number alert.
                try
                {
                    days = Convert.ToInt32(TbDays.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('试用天数应为整数。')</script>");
                    return;
                }
                trinfo = CMSSofttrialapplyBLL.UpTrialInfo(LbId.Text, DdlState.Text, days, TbTrialAdd1, TbTrialPsd1, mg.MgName, mg.MgId);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('处理失败。')</script>");
                    return;
                }
                // A notice is sent only when SuccessRows is positive; otherwise only the failure
                // alert shows.
                if (trinfo.SuccessRows > 0)
                {
                    // LbType holds the type loaded when the row was selected; values other than 邮箱
                    // and 短信 skip notification but still refresh the list.
                    switch (LbType.Text)
                    {
                        case "邮箱":
                            //邮件发送申请处理结果
                            string a = "星河示例软件试用开通成功";
                            string b = "<DIV style=\"FONT-SIZE: 14px\">前台访问地址：<a href=\"http://" + TbTrialAdd.Text.Trim() + "\">http://" + TbTrialAdd.Text.Trim() + "</a>。后台管理地址：<a href=\"http://";
                            b += TbTrialAdd.Text.Trim() + "/admin\">http://" + TbTrialAdd.Text.Trim() + "/admin</a>,管理账号：admin，";
                            b += "管理密码：" + TbTrialPsd.Text.Trim() + "。软件使用方法，请在<a href=\"https://www.vendor.example/cms/channel/cp.html\">";
                            b += "https://www.vendor.example/cms/channel/cp.html</a>产品列表中点击产品详情链接，下载软件使用说明查看。</DIV>";
                            // An email failure returns early, so ViewList and the btnclose script
                            // are skipped; SMS failures below only set lbSms and carry on.
                            trinfo = LsEmailBLL.ToEmail(LbContact.Text.Trim(), a, b);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                            break;
                        case "短信":
                            string telPhone = LbContact.Text.Trim();
                            // The pattern accepts exactly eleven digits starting with 1; anything
                            // else, including inner spaces, is reported in lbSms instead of
                            // sending.
                            if (System.Text.RegularExpressions.Regex.IsMatch(telPhone, @"^1\d{10}$"))
                            {
                                smsBLL.GetSign("T");
                                string URL = "星河示例软件试用开通成功：后台管理地址：http://" + TbTrialAdd.Text.Trim() + "/admin。管理账号：admin，管理密码：" + TbTrialPsd.Text.Trim();
                                string[] phones = { URL };
                                string ok = sms.SmsMT(phones, telPhone);
                                if (ok != "发送成功")
                                {
                                    lbSms.Text = "短信发送错误：" + ok;
                                }
                            }
                            else
                            {
                                lbSms.Text = "手机号有误，无法发送短信";
                            }
                            break;
                    }
                    //提醒提交成功
                    ViewList();
                    // Writing the script into Literal1 makes btnclose run on the rendered page
                    // after the list has been rebound.
                    Literal1.Text = "<script language='javascript'>btnclose();</script>";
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('处理未成功。')</script>");
                }
            }
            else
            {
                // States other than activated are saved without days, address or password.
                trinfo = CMSSofttrialapplyBLL.UpTrialInfo(LbId.Text, DdlState.Text, mg.MgName, mg.MgId);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('处理失败。')</script>");
                    return;
                }
                if (trinfo.SuccessRows > 0)
                {
                    switch (LbType.Text)
                    {
                        case "邮箱":
                            //邮件发送申请处理结果
                            string a = "星河示例软件试用处理提醒";
                            string b = "<DIV style=\"FONT-SIZE: 14px\">当前处理状态：" + DdlState.SelectedItem.Text + "。</DIV>";
                            trinfo = LsEmailBLL.ToEmail(LbContact.Text.Trim(), a, b);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                            break;
                        case "短信":
                            string telPhone = LbContact.Text.Trim();
                            if (System.Text.RegularExpressions.Regex.IsMatch(telPhone, @"^1\d{10}$"))
                            {
                                // A status-change SMS goes out only when SelectSmsSetStatus("T")
                                // reports no error and at least one row; the activation SMS above
                                // has no such check.
                                dsinfo = smsBLL.SelectSmsSetStatus("T");
                                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    string URL = "星河示例软件试用开通提醒：当前处理状态：" + DdlState.SelectedItem.Text;
                                    string[] phones = { URL };
                                    string ok = sms.SmsMT(phones, telPhone);
                                    if (ok != "发送成功")
                                    {
                                        lbSms.Text = "短信发送错误：" + ok;
                                    }
                                }
                            }
                            else
                            {
                                lbSms.Text = "手机号有误，无法发送短信";
                            }
                            break;
                    }
                    //提醒提交成功
                    ViewList();
                    Literal1.Text = "<script language='javascript'>btnclose();</script>";
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('处理未成功。')</script>");
                }
            }
        }
        #region  GridView鼠标颜色变化
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows are skipped. Each data row saves its background into the
            // page-wide JavaScript variable c on hover and restores it on leave.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion
        #region  GridView绑定显示内容
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList();
        }
        /// <summary>
        /// 显示当前页 用于其他操作后维持在当前页码
        /// </summary>
        private void ViewList()
        {
            // A page size in the query string is used only when nPage is above 0; otherwise
            // DdlNum's value applies, parsed with Convert.ToInt16.
            if (nPage > 0)
            {
                if (Request.QueryString["Record_Per_Page"] != null)
                {
                    PageRows = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                }
                else
                {
                    PageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                }
            }
            else
            {
                PageRows = Convert.ToInt16(DdlNum.SelectedItem.Value);
            }
            dsinfo = CMSSofttrialapplyBLL.Select(PageRows, nPage);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Pager HTML is built only when the total row count exceeds one page, so 45 rows at 20
            // per page get a pager and 15 rows clear it. The current file name is passed to
            // Allowpage with the counts.
            if (dsinfo.DsRowsCount > PageRows)
            {
                string b = System.IO.Path.GetFileName(Request.Path);
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, PageRows, nPage, b, "");
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The bulk-delete button shows only when the bound page has rows.
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }
        }
        #endregion
        #region 美化GridView
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the second column, whose text the select and delete handlers read as the
            // record id.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the widths evenly and rounds down: 7 cells get 14% each,
            // 98% in all.
            int col = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + col.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
        #region GridView复选框效果
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox CheckBox2 copies its checked state to every row's CheckBox1.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked = false;
                }
            }
        }
        #endregion
        #region 批量删除试用信息BtDelAllClick
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            //验证用户是否合法进入
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
            // Rows are deleted one at a time. The first error stops the loop and skips the
            // refresh, after Del has already run for any earlier checked rows.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked == true)
                {
                    trinfo = CMSSofttrialapplyBLL.Del(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            ViewList();
        }
        #endregion
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception currentException = Server.GetLastError();
            // Only request-validation errors are handled here: the message with a back link is
            // written and the error cleared, and any other error is left to the normal error
            // handling.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        #region GridView1SelectedIndexChanging
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //验证用户是否合法进入
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Loads the full record by the hidden id cell of the clicked row rather than using the
            // grid's displayed values.
            dsinfo = CMSSofttrialapplyBLL.Select(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // No matching row leaves the edit fields and popup untouched.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                //弹出编辑窗体
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                LbType.Text = dsinfo.Ds.Tables[0].Rows[0]["type"].ToString();
                LbContact.Text = dsinfo.Ds.Tables[0].Rows[0]["contact"].ToString();
                LbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                LbSoftName.Text = dsinfo.Ds.Tables[0].Rows[0]["softname"].ToString();
                LbCompany.Text = dsinfo.Ds.Tables[0].Rows[0]["company"].ToString();
                LbContacts.Text = dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
                TbDays.Text = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString();
                TbTrialAdd.Text = dsinfo.Ds.Tables[0].Rows[0]["trialadd"].ToString();
                TbTrialPsd.Text = dsinfo.Ds.Tables[0].Rows[0]["trialpsd"].ToString();
                // The stored state picks the DdlState entry with the same text; an unknown state
                // keeps the current selection, and State() then enables or disables the trial
                // fields to match.
                ListItem lis = DdlState.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["state"].ToString());
                if (lis != null)
                {
                    DdlState.SelectedIndex = DdlState.Items.IndexOf(lis);
                }
                State();
            }
        }
        #endregion

        private void State()
        {
            // Days, address and password are editable only in the activated state, the same state
            // for which Button2Click requires them.
            if (string.Equals(DdlState.SelectedItem.Text, "已开通"))
            {
                TbDays.Enabled = true;
                TbTrialAdd.Enabled = true;
                TbTrialPsd.Enabled = true;
            }
            else
            {
                TbDays.Enabled = false;
                TbTrialAdd.Enabled = false;
                TbTrialPsd.Enabled = false;
            }
        }

        protected void DdlStateSelectedIndexChanged(object sender, EventArgs e)
        {
            State();
        }
        #region 析构
        /// <summary>
        /// 通用类
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// 公共类
        /// </summary> 
        private readonly CMS.BLL.CMSSofttrialapply CMSSofttrialapplyBLL = new CMS.BLL.CMSSofttrialapply();
        /// <summary>
        /// 公共类
        /// </summary> 
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSSms smsBLL = new GARTATRO.BLL.LSSms();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly SmsApi sms =new SmsApi();
        #endregion
    }
}
