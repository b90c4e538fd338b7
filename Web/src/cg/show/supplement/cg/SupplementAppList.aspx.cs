/*
 * Lets staff holding the "采购" permission build the item list of one purchase, identified by the
 * Iouid query string. On first load the HTML-encoded id is stored in lbIouid, ddlUnit is filled
 * and ShowAppList draws the grid, the total and its converted form. Adding and deleting items go
 * through CgApplicationBLL, and each success calls ShowAppList again so the grid, total and
 * confirm button stay in step. On confirm, ticked uploaded files are joined with '|' and unticked
 * ones are deleted. The total read back from lbCount is then saved with the application before
 * moving to SupplementAppprocessing.aspx.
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
    public partial class SupplementAppList : Page
    {
        /// <summary>
        /// 调用公网本地方法类
        /// </summary>
        readonly LSPublic LsPBLL = new();
        /// <summary>
        /// 调用采购权限分类类
        /// </summary>
        readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new();
        readonly CG.BLL.CGApplication CgApplicationBLL = new();
        /// <summary>
        /// Holds the result of the latest BLL write; a non-null StrException is how every handler
        /// detects failure and shows it in an alert.
        /// </summary>
        TransitInfo trinfo = new();
        Mg mg = new();
        /// <summary>
        /// Passed with every UploadFile call on this page.
        /// </summary>
        readonly string FileType = "app";
        /// <summary>
        /// Shown when Iouid is missing or blank; it alerts and sends the browser back to
        /// Supplement.aspx.
        /// </summary>
        const string err = "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>";

        readonly CgClass CgC = new();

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

            // Runs on every request, postbacks included, so button handlers only run for staff
            // holding "采购".
            if (PermissionCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                if (!IsPostBack)
                {
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            // Handlers read the id back from this label rather than from the query
                            // string.
                            lbIouid.Text = HttpUtility.HtmlEncode(Request.QueryString["Iouid"]);
                        }
                        else
                        {

                            // Returning here skips the unit list and ShowAppList, so nothing is
                            // loaded before the script navigates away.
                            ClientScript.RegisterStartupScript(GetType(), "", err);
                            return;

                        }
                    }
                    else
                    {

                        ClientScript.RegisterStartupScript(GetType(), "", err);
                        return;
                    }
                    // Fills ddlUnit; BtTijiaoClick treats the "--" value as no unit chosen.
                    CgC.SetUnit(ddlUnit);
                    // 展示采购预算数据
                    ShowAppList();

                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

        }
        /// <summary>
        /// 按钮 上传附请文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtUploadClick(object sender, EventArgs e)
        {

            // The file list label is shown only once at least one uploaded file is listed.
            CgC.UploadFile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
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

            // Only request validation errors are handled and cleared; any other exception is left
            // to normal error handling.
            if (currentErr is HttpRequestValidationException)

            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// 按钮 添加产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // "--" means no unit chosen, so no item is added.
            if (string.Equals(ddlUnit.SelectedValue, "--", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择计量单位。')</script>");
                return;
            }

            decimal dNum, dPrice;
            // Both values are parsed in one try, so a bad value in either box gives the same
            // alert; e.g. "12.5" and "3" pass, "abc" fails.
            try
            {
                // 预估数量
                dNum = Convert.ToDecimal(tbNumber.Text.Trim(), mg.Cu());
                // 预估单价
                dPrice = Convert.ToDecimal(tbPrice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }
            // With a blank id no item is inserted and the inputs are left as typed.
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                // 添加采购预算数据
                trinfo = CgApplicationBLL.InsAppList(lbIouid.Text, tbProject.Text.Trim(), dNum, dPrice, ddlUnit.Text, tbUser.Text.Trim());

                // On failure the inputs are kept, so the user can correct them and resubmit.
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                //添加清空
                tbProject.Text = "";
                // The inputs are cleared only after a successful insert; the unit list goes back
                // to "--".
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";
                ddlUnit.SelectedValue = "--";
                // 展示采购预算数据
                ShowAppList();
            }
        }
        /// <summary>
        /// 展示采购预算数据
        /// </summary>
        private void ShowAppList()
        {
            // lbCount is the single source of the total: BtCheckClick parses this text back into a
            // decimal, so it must hold a value that converts.
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {

                // 展示项目合计金额
                lbCount.Text = CgApplicationBLL.GetPlanSum(lbIouid.Text).ToString();
                //大写转化
                lbNumChinese.Text = LsPBLL.NumtoChinese(lbCount.Text);

                // btCheck is shown only when the grid has rows, so an empty item list cannot be
                // confirmed from the page.
                gvList.DataSource = CgApplicationBLL.SelectAppList(lbIouid.Text);
                gvList.DataBind();
                if (gvList.Rows.Count > 0)
                {
                    btCheck.Visible = true;
                }
                else
                {
                    btCheck.Visible = false;
                }

            }
        }
        /// <summary>
        /// 确认数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtCheckClick(object sender, EventArgs e)
        {
            //如果没点上传文件直接点提交转页面
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                // Uploads a file that was chosen but never sent with the upload button, as long as
                // no file is listed yet.
                CgC.UploadFile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            }

            // Ticked names are joined with '|', e.g. ticked "a.pdf" and "b.doc" give
            // "a.pdf|b.doc". Each unticked file is deleted through DelFile.
            string strFileName = "";
            if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        strFileName = strFileName + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        CgC.DelFile(lbIouid.Text, cblFileList.Items[i].Text);
                    }
                }
                // Removes the separator left after the last ticked name.
                strFileName = strFileName.TrimEnd('|');
            }

            // A total of 0, for example when there are no items, leads to the alert below instead
            // of an update.
            var dTotal = Convert.ToDecimal(lbCount.Text, mg.Cu());
            if (dTotal > 0)
            {
                // 修改采购项目数据
                trinfo = CgApplicationBLL.UpdateApplication(lbIouid.Text, "补录编辑", dTotal, strFileName);
                // On failure the page stays put; on success the id is carried to the next page.
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                Response.Redirect("SupplementAppprocessing.aspx?Iouid=" + lbIouid.Text);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
            }
        }
        /// <summary>
        /// 删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvListRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // 删除采购预算数据
            trinfo = CgApplicationBLL.DelAppList(gvList.Rows[e.RowIndex].Cells[0].Text);
            // The key comes from cell 0, which GvListRowCreated hides but which still holds its
            // text on the server.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // 展示采购预算数据
            ShowAppList();
        }
        /// <summary>
        /// 控制GridView的索引和宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvListRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the key column in every row, header included.
            e.Row.Cells[0].Visible = false;
            //让表格覆盖之间有空格
            e.Row.Style.Add("word-break", "overflow-wrap");
            //获取GridView列数
            var i = 100 / e.Row.Cells.Count;//获取每列的宽度
            //为每列分配宽度
            for (var n = 0; n < e.Row.Cells.Count; n++)
            {
                // Width is 100 divided by the cell count in integer division, hidden cell
                // included; e.g. 7 cells give 14% each.
                e.Row.Cells[n].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }





        /// <summary>
        /// 继续添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddClick(object sender, EventArgs e)
        {
            // Emits a script that calls the client-side doSubmit2 once the postback response is
            // rendered.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
        }
    }

}
