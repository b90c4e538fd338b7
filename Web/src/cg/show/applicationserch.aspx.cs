/*
 * Lists the signed-in user's applications for a chosen year. Selecting one swaps the list panel
 * for a detail table with its fields, item lines with a summed budget, attachments and review
 * progress. Page_Load fills the year list and then binds the grid through gvshow, using the
 * session user's mgid and the selected year; the year change, back and delete handlers all rebind
 * through gvshow as well. The selection handler stores the chosen id in lbAppiouid, and the edit,
 * delete and item-list code read it back as the current record. Attachments are served by name
 * from a folder under the path returned by lspub.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CG.BLL;

namespace Web.cg.show
{
    public partial class applicationserch : System.Web.UI.Page
    {
        /// <summary>
        /// These objects are created for each request. dsinfo is reused by every query in turn, so
        /// each handler must read a result before the next query overwrites it.
        /// </summary>
        CG_Check checkBLL = new CG_Check();
        CG_Application applicationBLL = new CG_Application();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG_System cgsystemBLL = new CG_System();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // showyears runs first because gvshow filters by ddlYears.SelectedValue, which is the
            // first year added when nothing has been chosen yet.
            if (!Page.IsPostBack)
            {
                showyears();
                gvshow();
            }
        }
        private void gvshow()
        { 
            // Without a session user the browser is sent to the site root, because mg.mgid below
            // needs a logged-in user.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = applicationBLL.selectapplication_year(mg.mgid,ddlYears.SelectedValue);
            // A non-null strException marks a failed query. It is shown as a browser alert and the
            // grid is not rebound.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            
            // Binding the list always returns the page to list view.
            table_NoticeView.Visible = false;
            pnshow.Visible = true;
        }

        /// <summary>
        /// Opens the detail view for the clicked row. The id is the text of the row's first cell,
        /// so the grid's first column must hold the application id.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            pnshow.Visible = false;
            table_NoticeView.Visible = true;
            // Cleared first so attachment names from a previously viewed application do not pile
            // up.
            BulletedList1.Items.Clear();
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first returned row is used; with no rows the detail table stays visible but
            // unfilled.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dtinfo = dsinfo.ds.Tables[0];
                lbStaffid.Text = dtinfo.Rows[0]["staffid"].ToString();
                lbStaff.Text = dtinfo.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dtinfo.Rows[0]["applicationdate"].ToString();
                lbState.Text = dtinfo.Rows[0]["state"].ToString();
                lbTitle.Text = dtinfo.Rows[0]["title"].ToString();
                hlPrint.NavigateUrl = "applicationprint.aspx?iouid=" + lbAppiouid.Text;
                if (!string.IsNullOrWhiteSpace(dtinfo.Rows[0]["attachment"].ToString())) {
                    lbFujian.Visible = true;
                    // Attachment names are stored as one '|'-separated string. For example,
                    // 'a.doc|b.pdf' becomes two list items, and each is later used as a file name
                    // by BulletedList1_Click.
                    string[] myStr = dtinfo.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < myStr.Length; i++)
                    {
                        BulletedList1.Items.Add(myStr[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                // showAppList overwrites dsinfo, which is why dtinfo was taken from it beforehand.
                showAppList();
                // Only applications in state "编辑" offer edit and delete. Any other state hides
                // those buttons and shows the review history instead.
                if (lbState.Text == "编辑")
                {
                    btDel.Visible = true;
                    btEdit.Visible = true;
                    lbCheckTitle.Visible = false;
                    
                }
                else
                {
                    // Loads the review records for this application under the category "申请".
                    dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    lbCheckTitle.Visible = true;
                    btDel.Visible = false;
                    btEdit.Visible = false;
                    // Set before DataBind because dlCheck_ItemDataBound reads this count to find
                    // the last reviewer row.
                    lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                    dlCheck.DataSource = dsinfo.ds;
                    dlCheck.DataBind();
                }
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current colour in the page-level script variable c so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }  
        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string strFileName;

            try
            {
                // Both paths are normalised with GetFullPath. A name such as '..\x' resolves
                // outside cg\application and fails the StartsWith test, so that download is
                // refused.
                string strBasePath = System.IO.Path.GetFullPath(lspub.filemappath() + "cg\\application\\");
                strFileName = System.IO.Path.GetFullPath(strBasePath + BulletedList1.Items[e.Index].Text);
                if (!strFileName.StartsWith(strBasePath, StringComparison.OrdinalIgnoreCase))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                string fileType = "";
                string strExtension = "";
                string myfiletext = BulletedList1.Items[e.Index].Text;
                // The content type comes from the text after the last dot, lowercased. A name with
                // no dot leaves strExtension empty, and an unlisted extension gets
                // application/octet-stream.
                int iLoc = myfiletext.LastIndexOf(".");
                if (iLoc >= 0)
                {
                    fileType = myfiletext.Substring(iLoc);
                    fileType = fileType.ToLower();
                    switch (fileType)
                    {
                        case ".doc":
                            strExtension = "application/msword";
                            break;
                        case ".docx":
                            strExtension = "application/msword";
                            break;
                        case ".xls":
                            strExtension = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strExtension = "application/ms-excel";
                            break;
                        case ".ppt":
                            strExtension = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strExtension = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strExtension = "application/pdf";
                            break;
                        case ".jpg":
                            strExtension = "image/jpeg";
                            break;
                        case ".gif":
                            strExtension = "image/gif";
                            break;
                        case ".png":
                            strExtension = "image/png";
                            break;
                        default:
                            strExtension = "application/octet-stream";
                            break;
                    }
                }
                using (System.IO.FileStream reader = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that non-ASCII names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strExtension;
                    //以字符流的形式下载文件 
                    byte[] bytes = new byte[reader.Length];
                    reader.Read(bytes, 0, (int)reader.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End stops further page processing once the file has been sent.
                    Response.End();
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch
            {
                // Any exception, including a missing file, ends in the same failure alert.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Handles only request-validation failures: it writes a message with a back link and
        /// clears the error so that normal error handling does not run. Other errors are left in
        /// place.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception err = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            pnshow.Visible = true;
            table_NoticeView.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbBudget.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            // gvshow rebinds the list for the current year.
            gvshow();
            // The review and item lists are unbound so stale rows are not shown the next time the
            // detail view opens.
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();
        }
        protected void btEdit_Click(object sender, EventArgs e)
        {
            Response.Redirect("application.aspx?iouid=" + lbAppiouid.Text);
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            // Deletes the record whose id is in lbAppiouid; on success, gvshow rebinds the list
            // and switches back to list view.
            trinfo = applicationBLL.delapplication(lbAppiouid.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            gvshow();
        }
        private void showAppList()
        {
            // The budget is the sum of each item row's "total" value parsed as a double. For
            // example, totals of 120.5 and 80 give 200.5, and no rows gives 0.
            double iBudget = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                iBudget = iBudget + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            } 
            lbBudget.Text = iBudget.ToString();
            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();
        }
        /// <summary>
        /// Year options display the year with "年" appended and keep the bare year as the value. If
        /// the query fails or returns nothing, the current year becomes the only option, so gvshow
        /// always has a year.
        /// </summary>
        private void showyears()
        {
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null)
            { 
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem();
                    li.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                    li.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                    ddlYears.Items.Add(li);
                }
            }
            if (ddlYears.Items.Count == 0)
            {
                ListItem li = new ListItem();
                li.Text = DateTime.Now.Year.ToString() + "年";
                li.Value = DateTime.Now.Year.ToString();
                ddlYears.Items.Add(li);
            }
        }
        protected void ddlYears_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvshow();
        }
        /// <summary>
        /// Builds each reviewer's status line and timeline images. A non-blank decision counts as a
        /// finished review; its text shows the reviewer, the decision, an optional note and the
        /// time. Every row after the first gets a connector in Image1: shixian.png once the review
        /// is done, xuxian.png while it is pending.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string str = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");

            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset on every item so that only the last decided row shows the closing image and
            // panel.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                str = lbcheckername.Text+"审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    str = str + "审核留言：" + lbchecknote.Text + " ";
                }
                str = str + "审核时间：" + lbchecktime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // With a count of 3, only ItemIndex 2 matches, and it shows the closing image and
                // plCheckOver only if that last reviewer has decided.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else 
            {
                str = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = str;
        }
    }
}
