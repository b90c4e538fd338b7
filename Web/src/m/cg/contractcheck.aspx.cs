/*
 * Lets a signed-in staff member review contracts. On the first request, Page_Load checks the
 * session user and that user's contract permission rows, then gvshow binds the user's contracts
 * into dlShow. Choosing an item hides the list, fills the detail labels and attachments in plList,
 * and showcheck binds the review chain into dlCheck, whose ItemDataBound renders each step.
 * btTijiao_Click records the decision through appcheck and rebinds the chain, and btBack_Click
 * returns to the list. The chosen contract id is kept in lbIouid between postbacks, and
 * lbCheckerCount must be set before dlCheck binds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace Web.m.cg
{
    public partial class contractcheck : System.Web.UI.Page
    {
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// Each query in the page writes its result into dsinfo, so every call overwrites the
        /// result of the previous one.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the result of the update in appcheck; a non-null strException means it failed.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_OA01 OA01BLL = new GARTATRO.BLL.LS_OA01();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission check and list binding run only on the first request; postbacks are
            // handled by the event handlers and view state.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Reads the current user's permission rows for the contract category; selectCheck
                // and updatecheck below use the same category string.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "合同");
                // A query error is handled like a missing permission: an alert is shown and the
                // browser is sent to application.aspx.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                // The list is shown only if there is at least one permission row; zero rows gives
                // the same alert and redirect.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    gvshow();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
            }
        }

        /// <summary>
        /// 所有的合同
        /// </summary>
        private void gvshow()
        {
            // Shows the list and hides the detail panel; btBack_Click also ends here.
            dlShow.Visible = true;
            plList.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Loads the current user's contracts, passing an empty string as the second filter
            // argument.
            dsinfo = contractBLL.selectcontract(mg.mgid,"");
            if (dsinfo.strException != null)
            {
                // On error the business layer's message is shown in an alert and dlShow is not
                // rebound.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.ds;
            dlShow.DataBind();
        }
        protected void dlShow_ItemCommand(object source, DataListCommandEventArgs e)
        {
            dlShow.Visible = false;
            plList.Visible = true;
            // The id is read from the lbAppiouid label in the clicked item and stored in lbIouid,
            // whose text survives postbacks, so showcheck and btTijiao_Click can use it later.
            lbIouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = contractBLL.selectContract(lbIouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first returned row is used; with no rows, the detail panel stays visible
            // with its earlier label values and the review chain is not reloaded.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbBiaoti.Text = dt.Rows[0]["conname"].ToString();
                // Clearing the list first stops attachments of a previously opened contract from
                // staying in it.
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    // The column holds file names joined by '|', so "a.doc|b.pdf" gives two items;
                    // BulletedList1_Click later uses each item's text as the file name.
                    string[] strFujian = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int ii = 0; ii < strFujian.Length; ii++)
                    {
                        this.BulletedList1.Items.Add(strFujian[ii]);
                    }
                }
                // appcheck uses lbDepartment when the decision is submitted.
                lbDepartment.Text = dt.Rows[0]["department"].ToString();
                // The decision form is shown again because appcheck hides it after each submit.
                tableChecking.Visible = true;
                showcheck();
            }
        }
        /// <summary>
        /// 显示审核信息
        /// </summary>
        private void showcheck()
        {
            dsinfo = checkBLL.selectCheck(lbIouid.Text, "合同");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The step count is stored before DataBind because dlCheck_ItemDataBound reads it to
            // find the last row.
            lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
            dlCheck.DataSource = dsinfo.ds;
            dlCheck.DataBind();
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // Sends the selected decision, the trimmed note and the department; showcheck then
            // rebinds dlCheck so the new step appears.
            appcheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text);
            showcheck();
        }

        private void appcheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Records the current user's decision on the contract, using the same category string
            // as the permission and check queries.
            trinfo = contractBLL.updatecheck(strAppiouid, mg.mgid, strAudited, strChecknote, "合同", strDepartment);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            // The decision form is hidden whether or not the update reported an error.
            tableChecking.Visible = false;
        }


        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                // On hover, the row's current background is saved in the script variable c; on
                // mouse out it is restored.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }


        /// <summary>
        /// Returns true when path resolves to a location inside folder. GetFullPath resolves
        /// segments such as "..", and the trailing separator stops C:\files\ht from matching
        /// C:\files\ht2\x.doc. Case is ignored in the comparison.
        /// </summary>
        private static bool IsInFolder(string folder, string path)
        {
            string fullFolder = Path.GetFullPath(folder);
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Attachments are read from the cg\ht\ subfolder of the path that filemappath returns,
            // and the clicked item's text is used as the file name.
            string folder = lspub.filemappath() + "cg\\ht\\";
            string filename = folder + BulletedList1.Items[e.Index].Text;



            try
            {
                // A name that resolves outside the attachment folder gets the failure alert, and
                // nothing is read.
                if (!IsInFolder(folder, filename))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                // 表示要对文件进行读取操作
                string extintion = "";
                string strTemp = BulletedList1.Items[e.Index].Text;
                // The extension is taken from the last dot and lowercased, so "Plan.V2.PDF"
                // becomes ".pdf" and application/pdf. A name with no dot skips the switch, so even
                // the octet-stream default is not applied.
                int i = strTemp.LastIndexOf(".");
                string strContentType = "";
                if (i >= 0)
                {
                    extintion = strTemp.Substring(i).ToLower();
                    switch (extintion)
                    {
                        case ".doc":
                            strContentType = "application/msword";
                            break;
                        case ".docx":
                            strContentType = "application/msword";
                            break;
                        case ".xls":
                            strContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strContentType = "application/pdf";
                            break;
                        //other content type mapping
                        case ".jpg":
                            strContentType = "image/jpeg";
                            break;
                        case ".gif":
                            strContentType = "image/gif";
                            break;
                        case ".png":
                            strContentType = "image/png";
                            break;
                        default:
                            strContentType = "application/octet-stream";
                            break;
                    }
                }
                // The response is cleared before the file is written, so no page markup comes
                // before the bytes. The Content-Disposition file name is URL-encoded so that
                // non-ASCII names fit in the header.
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    // 清空缓冲流
                    Response.Clear();
                    // 定义缓冲流
                    Response.Buffer = true;
                    // 定义文件输出字符集
                    Response.Charset = "GB2312";
                    // 下载
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    // 指定文件输出格式
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    // 定义按字节输出
                    Response.ContentType = strContentType;
                    // 设置输出流
                    byte[] bytes = new byte[(int)fs.Length];
                    // 建议写入字节
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    
                    Response.Flush();
                    // Response.End ends the request here, so none of the page renders after the
                    // file.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }

            }
            catch
            {
                // A missing or unreadable file ends here with the download failure alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            // Clears the selected id and summary labels and unbinds the review chain before gvshow
            // queries the list again.
            lbIouid.Text = "";
            lbCompany.Text = "";
            lbPrice.Text = "";
            lbBiaoti.Text = "";
            // Binding a null source creates no rows, so dlCheck_ItemDataBound does not run against
            // stale data.
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvshow();
        }
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Runs for each review step, in query order, whenever showcheck binds dlCheck.
            string strStep = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // These are reset for every row so that only the last decided row shows the closing
            // image and the finished panel.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;

            // A step with a decision shows the reviewer, the decision, an optional note and the
            // time; a step without one shows a waiting message for that reviewer.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                strStep = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    strStep = strStep + "审核留言：" + lbchecknote.Text + " ";
                }
                strStep = strStep + "审核时间：" + lbchecktime.Text;
                // Every row after the first gets a connector to the step before it: the solid
                // image for decided steps, the dotted image for pending ones.
                if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                // With three steps lbCheckerCount is "3", so only ItemIndex 2 matches; if that
                // last step is decided, the chain is shown as finished.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                strStep = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }

            }
            lbShow.Text = strStep;
        }
    }
}
