/*
 * Shows one purchase application, identified by the Iouid query string, and records its type, bid
 * method and funds choice. Page_Load checks the session and the "采购" permission, stores the
 * HTML-encoded id in lbAppiouid and calls ShowList. ShowList fills the header labels from the
 * first row of the query result, splits the attachment string on '|' into BulletedList1 and calls
 * ShowAppList to bind the items and their total. BtTijiaoClick requires a type and a bid method,
 * saves them through UpdateApplicationIouid and then redirects to the contract or the bid page.
 * Clicking an attachment downloads it through CgC.DownFile.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.show.supplement.cg
{
    /// <summary>
    /// 采购详情
    /// </summary>
    public partial class SupplementAppprocessing : Page
    {
        readonly CgClass CgC = new();
        readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new();
        readonly CG.BLL.CGApplication applicationBLL = new();
        /// <summary>
        /// Holds the query result; a non-null StrException marks failure, and otherwise
        /// Ds.Tables[0] is read.
        /// </summary>
        DataSetInfo dsinfo = new();
        /// <summary>
        /// Result of the update in BtTijiaoClick; a non-null StrException stops the redirect.
        /// </summary>
        TransitInfo trinfo = new();
        Mg mg = new();
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Checked on every request, so postback handlers also require "采购".
            if (permissioncategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                if (!IsPostBack)
                {
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            // Later handlers read the id from this label, not from the query
                            // string.
                            lbAppiouid.Text = HttpUtility.HtmlEncode(Request.QueryString["Iouid"]);
                        }
                        else
                        {

                            // Returning skips ShowList, so no data is loaded before the script
                            // navigates away.
                            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;

                        }
                    }
                    else
                    {

                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }
                    ShowList();

                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }


        }
        /// <summary>
        /// 展示采购申请信息
        /// </summary>
        private void ShowList()
        {
            // 查询采购单
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            // On failure the labels and grid stay empty.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first row is read; with no rows the labels stay blank and ShowAppList is
            // not called.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();

                // 展示附件
                BulletedList1.Items.Clear();
                // An attachment of "a.pdf|b.doc" becomes two list items; a blank value hides
                // lbFujian.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    var strFujian = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < strFujian.Length; i++)
                    {
                        BulletedList1.Items.Add(strFujian[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                // 展示采购明细
                ShowAppList();
            }
        }
        /// <summary>
        /// 按钮 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // The session is checked again here because mg.MgId is written with the update.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Both a type and a bid method must be picked; rblFunds is passed as it is, even with
            // nothing selected.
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
            // 更新 采购申请 基础信息
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录编辑", RblType.SelectedItem.Value, "是", rblBid.SelectedValue, "是", mg.MgId, rblFunds.SelectedValue);
            // On failure the user stays on the page and no redirect happens.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The choice depends on item order in rblBid: the first item leads to
            // SupplementContract.aspx, any other to SupplementBid.aspx.
            if (rblBid.SelectedIndex == 0)
            {
                Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
            }
        }
        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is used as the file name, together with the application id.
            CgC.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, this.Page);
        }
        /// <summary>
        /// 预防XSS攻击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception lastErr = Server.GetLastError();

            Exception currentErr = System.Web.HttpContext.Current.Server.GetLastError();

            // Only request validation errors are answered and cleared here.
            if (currentErr is HttpRequestValidationException)

            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// 展示采购预算申请
        /// </summary>
        private void ShowAppList()
        {
            // 展示项目合计金额
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            // The grid is bound to the same items whose total is shown in lbBudget.
            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
        }
        /// <summary>
        /// 控制GridView的索引和宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvAppListRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Unlike the list page, no column is hidden here; each cell gets 100 divided by the
            // cell count, e.g. 6 cells give 16%.
            e.Row.Style.Add("word-break", "overflow-wrap");
            var i = 100 / e.Row.Cells.Count;
            for (var n = 0; n < e.Row.Cells.Count; n++)
            {
                e.Row.Cells[n].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }
    }
}
