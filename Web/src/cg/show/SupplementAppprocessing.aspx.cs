/*
 * Shows one application, found by the Iouid query value, for a user admitted by the same session
 * and permission checks as the item list. The first load fills the header labels, the
 * '|'-separated attachment list, the approvers for the application's department and the item grid
 * with its summed budget. It preselects the current user as approver and locks that choice.
 * Submitting requires a purchase method, writes fixed flags plus the chosen method, approver and
 * funds option to the application, and then redirects. The redirect goes to the contract page when
 * the first method is chosen and to the bid page otherwise. Clicking an attachment streams that
 * file from disk as a download.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using GARTATRO.Model;

namespace Web.cg.show
{
    public partial class SupplementAppprocessing : System.Web.UI.Page
    {
        CG.BLL.CG_Procurement procurementBLL = new CG.BLL.CG_Procurement();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared result holders, overwritten by each BLL call in showList, showManager and
        /// showAppList.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private CG.BLL.CG_System cgSystemBLL = new CG.BLL.CG_System();

        protected void Page_Load(object sender, EventArgs e)
        {
            //检查登录状况
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            //取得权限列表
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // Zero permission rows or a query error both send the user away with the no-permission
            // alert.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {
                    #region
                    // Only the first load reads the query string; lbAppiouid then carries the
                    // Iouid through view state to the submit handler and the grid reload.
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            lbAppiouid.Text = Request.QueryString["Iouid"];
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }
                    showList();
                    #endregion
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        //显示审批类型
        private void showManager()
        {
            // Depends on lbDepartment, so showList must set that label before calling this. Items
            // are appended without clearing, and the only caller runs on first load only. A row
            // with staffid "A1" and staff "B" gives the text "A1 B" and the value "A1".
            dsinfo = permissioncategoriesBLL.selectPermission("采购", lbDepartment.Text);
            if (dsinfo.strException == null)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem();
                    li.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString()+" "+dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                    li.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();

                    ddlManager.Items.Add(li);
                }
            }
        }
        //表单信息读取
        private void showList()
        {
            #region
            // Redirect ends the response, so mg is only read from a non-null session value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            else
            {
                // When the Iouid matches no application, the labels, approvers and grid all stay
                // unfilled.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                    lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                    lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                    lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                    lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                    lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();

                    #region
                    // Cleared first so the list shows only this application's attachments.
                    BulletedList1.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                    {
                        lbFujian.Visible = true;
                        // A value such as "a.pdf|b.doc" gives two items. Trim only removes outer
                        // spaces, so a trailing '|' still yields an empty entry.
                        string[] attachment = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');

                        for (int i = 0; i < attachment.Length; i++)
                        {
                            BulletedList1.Items.Add(attachment[i]);
                        }
                    }
                    else
                    {
                        lbFujian.Visible = false;
                    }
                    #endregion

                    #region //为采购审批添加审批人
                    //添加审批人
                    showManager();

                    // If the current user's mgid is among the approver values, that entry is
                    // selected. Otherwise the list keeps its default selection.
                    ListItem currUser = ddlManager.Items.FindByValue(mg.mgid);
                    if(currUser!=null)
                        ddlManager.SelectedIndex = ddlManager.Items.IndexOf(currUser);

                    #endregion

                    #region 表单

                    showAppList();
                    #endregion

                    #region 进入下一步操作
                    // A null SelectedValue clears the selection, so the user must actively pick a
                    // method before btTijiao_Click will proceed.
                    rblBid.SelectedValue = null;

                    lbManagerTitle.Visible = true;
                    // With the list disabled, the approver sent on submit is the selection set
                    // above, kept through view state.
                    ddlManager.Enabled = false;
                    #endregion
                }
            }
        #endregion
        }

        //提交(进入下一步工作)  --> 合同列表 | 
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            // Stops the update when no method was picked, because the redirect below depends on
            // the chosen index.
            if (rblBid.SelectedItem == null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先确定采购方式。')</script>");
                return;
            }

            //更新申请状态
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录编辑", "是", rblBid.SelectedValue, "是", "是", ddlManager.SelectedValue, rblFunds.SelectedValue);
            // The update call before this check sends the Iouid, a state string, three fixed
            // flags, the chosen method, the approver value and the funds choice.
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
           #region
            // Index 0 is the first item declared in rblBid and leads to the contract page; any
            // other index leads to the bid page, so reordering the items changes the routing.
            if (rblBid.SelectedIndex == 0)
            {
                Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
            }
            #endregion
        #endregion
        }

        //下载附件
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            #region
            // The path is the mapped root plus the application subfolder plus the list item's
            // text, so the item text must be the stored file name.
            string filePath = lspub.filemappath() + "cg\\application\\" + BulletedList1.Items[e.Index].Text;
            try
            {
                //声明流
                FileStream fs;
               string ext = "";//获取扩展名
                string fileName = BulletedList1.Items[e.Index].Text;
                // LastIndexOf takes the final dot, so "report.final.PDF" yields ".pdf" after
                // lowering and maps to application/pdf.
                int j = fileName.LastIndexOf(".");
                string ContentType = "";
                if(j >= 0)
                {
                    ext = fileName.Substring(j).ToLower();
                    //根据扩展名匹配MIME类型
                    switch (ext)
                    {
                        // Old and new Office extensions share one type each; any extension not
                        // listed falls to the generic binary type.
                        case ".doc":
                            ContentType = "application/msword";
                            break;
                        case ".docx":
                            ContentType = "application/msword";
                            break;
                        case ".xls":
                            ContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            ContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            ContentType = "application/pdf";//Adobe Acrobat
                            break;
                        case ".jpg":
                            ContentType = "image/jpeg";
                            break;
                        case ".gif":
                            ContentType = "image/gif";
                            break;
                        case ".png":
                            ContentType = "image/png";
                            break;
                        default:
                            ContentType = "application/octet-stream";//资源二进制文件数据流
                            break;
                    }
                }
                

                //为读取创建FileStream
                using (fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    //把附件添加到流中
                    Response.Clear();
                    // With buffering on, the headers and bytes are held until Flush sends them
                    // together.
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so non-ASCII file names can be carried in the
                    // header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));    //设置文件名
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");  //设置HTTP字符集
                    Response.ContentType = ContentType;    //设置HTTP MIME类型
                    // The whole file is read into memory in a single Read, so its length must fit
                    // in an int.
                    byte[] mbyte = new byte[fs.Length];
                    fs.Read(mbyte, 0, (int)fs.Length);
                    Response.BinaryWrite(mbyte);
                    Response.Flush();
                    Response.End();

                    //关闭释放
                    fs.Close();
                    fs.Dispose();
                    }
            }
            catch
            {
                // Any failure, such as a file missing from the folder, ends up here as a single
                // alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        #endregion
        }

        //页面错误事件
        protected void Page_Error(object sender, EventArgs e)
        {
            System.Exception exc = Server.GetLastError();
            // Handles only request validation errors and clears them; any other error continues to
            // the normal error handling.
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        
        //显示表单
        private void showAppList()
        {
            #region
            // Unlike the item page, there is no Iouid guard here, because the only caller runs
            // after lbAppiouid has been set.
            double total = 0;

            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Sums each row's total column. For example, totals of 40 and 60 set lbBudget to
                // 100.
                total += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            lbBudget.Text = total.ToString();

            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();
        #endregion
        }
    }
}
