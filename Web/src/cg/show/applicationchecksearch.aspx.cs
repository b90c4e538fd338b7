/*
 * Serves a page that lists applications, filtered by staff id, name, year and month for the
 * session's mg user, and shows one application's details when a grid row is selected. Page_Load
 * fills the year list and preselects the current year and month before the first gvshow query;
 * later queries come from the query button and the back button. Selecting a row hides the pnApp
 * list panel, shows the tbList detail table, and loads the header fields, the attachment names,
 * the line items through showAppList and the check records bound to dlCheck. Clicking an
 * attachment name streams that file back as a download. Every query returns a datasetinfo whose
 * strException, when set, is shown in a browser alert instead of binding.
 */
using CG.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show
{
    public partial class applicationchecksearch : System.Web.UI.Page
    {
        CG_System cgsystemBLL = new CG_System();

        CG_Check checkBLL = new CG_Check();

        CG_Application applicationBLL = new CG_Application();

        /// <summary>
        /// Shared result holder that each query in this page reassigns, so a caller must take what
        /// it needs from it before the next query replaces it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        lspublic lspub = new lspublic();

        /// <summary>
        /// Replaced in gvshow by the object stored in Session["mg"]; its mgid is passed as a filter
        /// to the list query.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, not on postbacks raised by the page's buttons, grid
            // or attachment list.
            if (!this.Page.IsPostBack)
            {
                showyears();

                // Items are matched by display text, which showyears builds as the year number
                // followed by 年; if the current year is not listed, the default selection stays.
                ListItem tt = this.ddlYears.Items.FindByText(DateTime.Now.Year.ToString() + "年");
                if (tt != null)
                {
                    this.ddlYears.SelectedIndex = this.ddlYears.Items.IndexOf(tt);
                }

                // The month list is matched the same way, so its item texts must be the month
                // number followed by 月 for a match.
                ListItem m = this.ddlMonth.Items.FindByText(DateTime.Now.Month.ToString() + "月");
                if (m != null)
                {
                    this.ddlMonth.SelectedIndex = this.ddlMonth.Items.IndexOf(m);
                }

                gvshow();
            }
        }
        private void showyears() //年份绑定
        {
            dsinfo = cgsystemBLL.selectYears();
            // Rows are added only when the query reported no exception; each row's years value
            // becomes the item value and, with 年 appended, its text.
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem();
                    li.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                    li.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                    ddlYears.Items.Add(li);
                }
            }
            // If the query failed or returned no rows, the current year becomes the only option,
            // so the year filter always has a value.
            if (ddlYears.Items.Count == 0)
            {
                ListItem li = new ListItem();
                li.Text = DateTime.Now.Year.ToString() + "年";
                li.Value = DateTime.Now.Year.ToString();
                ddlYears.Items.Add(li);
            }
        }
        private void gvshow()
        {
            // Without a session user the request is redirected; Response.Redirect with one
            // argument ends the response, so the cast below is not reached.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Filters are the trimmed text box contents, the selected year and month values, and
            // the session user's mgid.
            dsinfo = applicationBLL.selectapplication(tbStaffid.Text.Trim(), tbName.Text.Trim(), ddlYears.SelectedValue, ddlMonth.SelectedValue, mg.mgid);
            if (dsinfo.strException != null)
            {
                // On failure the message is alerted and the grid and panel visibility are left
                // unchanged.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            this.GridView1.DataSource = dsinfo.ds;
            this.GridView1.DataBind();
            this.pnApp.Visible = true;
            this.tbList.Visible = false;
        }

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            this.pnApp.Visible = false;
            this.tbList.Visible = true;
            BulletedList1.Items.Clear();
            // The first cell of the chosen row holds the application's iouid; it is kept in
            // lbAppiouid for showAppList, the print link and the check query.
            lbAppiouid.Text = this.GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                this.lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                this.lbStaff.Text = dt.Rows[0]["staff"].ToString();
                this.lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                this.lbState.Text = dt.Rows[0]["state"].ToString();
                this.lbTitle.Text = dt.Rows[0]["title"].ToString();
                this.hlPrint.NavigateUrl = "applicationprint.aspx?iouid=" + lbAppiouid.Text;
                // The attachment column holds names separated by '|', for example "a.doc|b.pdf"
                // gives two list items; an empty or whitespace value hides the attachment label.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    this.lbFujian.Visible = true;
                    string[] filename = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < filename.Length; i++)
                    {
                        BulletedList1.Items.Add(filename[i]);
                    }
                }
                else
                {
                    this.lbFujian.Visible = false;
                }
                // showAppList reassigns dsinfo, but the header values above were already copied
                // from dt.
                showAppList();

                dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The count must be set before dlCheck is bound, because dlCheck_ItemDataBound
                // reads lbCheckerCount to recognise the last record.
                this.lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                this.dlCheck.DataSource = dsinfo.ds;
                this.dlCheck.DataBind();
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's current background in the client-side variable c so that
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The file is looked up by its listed name under the cg\application folder of the path
            // lspub.filemappath returns.
            string filepath = lspub.filemappath() + "cg\\application\\" +BulletedList1.Items[e.Index].Text;
            try
            {
                
                string ostype = "";
                string filename = this.BulletedList1.Items[e.Index].Text;
                // The text after the last dot picks the content type, for example "report.v2.PDF"
                // gives ".pdf" and application/pdf; a name without a dot matches no case and ext
                // stays empty.
                int position = filename.LastIndexOf(".");
                string ext = "";
                if (position >= 0)
                {
                    ostype = filename.Substring(position).ToLower();
                    switch (ostype)
                    {
                        case ".doc":
                            ext = "application/msword";
                            break;

                        case ".docx":
                            ext = "application/msword";
                            break;

                        case ".xls":
                            ext = "application/ms-excel";
                            break;

                        case ".xlsx":
                            ext = "application/ms-excel";
                            break;

                        case ".ppt":
                            ext = "application/vnd.ms-powerpoint";
                            break;

                        case ".pptx":
                            ext = "application/vnd.ms-powerpoint";
                            break;

                        case ".pdf":
                            ext = "application/pdf";
                            break;

                        case ".jpg":
                            ext = "image/jpeg";
                            break;

                        case ".gif":
                            ext = "image/gif";
                            break;

                        case ".png":
                            ext = "image/png";
                            break;

                        default:
                            ext = "application/octet-stream";
                            break;
                    }
                }

                //打开文件
                using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    //返回客户端浏览器
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition",
                       "attachment;filename=" + System.Web.HttpUtility.UrlEncode(this.BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ext;

                    // The whole file is read into one buffer of its full length and written in a
                    // single call.
                    byte[] by = new byte[fs.Length];
                    fs.Read(by, 0, (int)fs.Length);
                    Response.BinaryWrite(by);

                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            Exception currentError = HttpContext.Current.Server.GetLastError();
            // Only request validation failures are handled here: the page writes a short message
            // with a back link and clears the error so that the normal error handling does not
            // run.
            if (currentError is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
                return;
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {

            this.pnApp.Visible = true;
            this.tbList.Visible = false;
            // Resets the detail labels and re-runs the list query with the current filters before
            // emptying the check and line item lists by binding them to null.
            this.lbAppiouid.Text = "";
            this.lbStaffid.Text = "";
            this.lbBudget.Text = "";
            this.lbApplicationdate.Text = "";
            this.lbTitle.Text = "";
            gvshow();
            this.dlCheck.DataSource = null;
            this.dlCheck.DataBind();
            this.gvAppList.DataSource = null;
            this.gvAppList.DataBind();

        }
        private void showAppList()
        {
            double total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Each row's total text is converted and summed, for example 120.5 and 30 give
                // "150.5" in lbBudget; the sum is 0 when there are no rows.
                total = total + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            lbBudget.Text = total.ToString();
            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();

        }

        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strtext = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Image2 and the finish panel are reset for every item, so only the item chosen below
            // shows them.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // An item with decision text is a finished check and shows checker, decision, optional
            // note and time; an empty one produces the waiting message.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                strtext = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    strtext = strtext + "审核留言：" + lbchecknote.Text + " ";
                }
                strtext = strtext + "审核时间：" + lbchecktime.Text;
                // Items after the first get the shixian connector image when finished and the
                // xuxian image when still waiting.
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // Matches the last record, for example with a count of 3 only ItemIndex 2 shows
                // Image2 and plCheckOver, and only when that record has a decision.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                strtext = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = strtext;
        }
    }
}
