/*
 * Searches application records by staff id, name, category, state, bid and a date range, shows one
 * selected record in detail with its attachments and check records, and streams a chosen
 * attachment back as a download. Page_Load fills the category list, sets a default one-month range
 * and runs the search once on the first request. After that, btnQuery2_Click repeats the search
 * through gvshow. Every call into the business layer is stored in the shared dsinfo field and read
 * at once: a non-null strException is shown as a browser alert and stops the step. Filter values
 * survive postbacks in the controls themselves, not in fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.show
{
    public partial class applicationserch_a : System.Web.UI.Page
    {
        CG_Check checkBLL = new CG_Check();
        CG_Application applicationBLL = new CG_Application();
        /// <summary>
        /// Overwritten by each business-layer call on this page, so each caller checks strException
        /// and reads ds before the next call replaces it.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();//声明数据集类
        private CG_Categories categoriesBLL = new CG_Categories();
        private lspublic lspub = new lspublic();
        /// <summary>
        /// Set by gvshow and used only within the same request.
        /// </summary>
        private System.DateTime dtDateStar, dtDateEnd;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request binds and sets defaults. Rebinding on postback would reset
            // the category choice and the dates the user has entered.
            if (this.Page.IsPostBack == false)
            {
                showcategories();
                // The default range runs from one month back to today, in the yyyy-MM-dd form that
                // gvshow parses.
                date1.Text = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                gvshow();
            }
        }
        /// <summary>
        /// 类别列表
        /// </summary>
        private void showcategories()
        {
            dsinfo = categoriesBLL.selectCategories();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlCategories.DataSource = dsinfo.ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataValueField = "categoriesid";
            ddlCategories.DataBind();
            // Inserted after DataBind so binding does not remove it. Its text and value are both
            // "所有" (all), and that value reaches the search as the category when no single
            // category is chosen.
            ddlCategories.Items.Insert(0, "所有");
        }

        /// <summary>
        /// Validates the date range, runs the search with the current filters, binds the results to
        /// GridView1 and hides the detail panel.
        /// </summary>
        private void gvshow()
        {
            try
            {
                // Empty or unparseable text in either box throws here. The catch then alerts and
                // leaves the grid as it was.
                dtDateStar = Convert.ToDateTime(date1.Text.Trim());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim()).AddDays(1);//结束时间为第二天的时间
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            // Because the end was moved one day forward, span.Days counts both ends of the range.
            // For example, choosing the same day twice gives 1, so up to 366 inclusive days pass
            // and 367 are rejected.
            TimeSpan span = dtDateEnd - dtDateStar;
            // The year count drives both the limit and the alert text, so changing it keeps the
            // two in step.
            int intYear = 1;
            if (span.Days > intYear * 366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询时间间隔超过" + intYear + "年。')</script>");
                return;
            }
            string strName = tbName.Text.Trim();
            // DropDownList.Text returns the selected value, so the category is passed as its
            // categoriesid, or as "所有" for the inserted first item.
            string strCate = ddlCategories.Text;
            string strState = ddlState.Text;
            string strbid = ddlBid.Text;

            dsinfo = applicationBLL.selectapplication(tbStaffid.Text.Trim(), strName, strCate, strState, strbid, dtDateStar, dtDateEnd);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // Hides any detail view left from an earlier selection, which would no longer match
            // the new result list.
            Panel1.Visible = false;
        }
        /// <summary>
        /// Shows the selected row's full record, its attachments and its check records. It reads
        /// the id from the row and queries by that id.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            table_NoticeView.Visible = true;
            // Cleared first because the list keeps its items across postbacks. Without this,
            // attachments from earlier selections would pile up.
            BulletedList1.Items.Clear();
            // The id is taken from the text of the second cell, so the grid markup must keep that
            // column in that position.
            string appiouid = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = applicationBLL.selectapplication_appiouid(appiouid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // When no record matches, the detail table is visible but Panel1 stays hidden.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbAppiouid.Text = dt.Rows[0]["appiouid"].ToString();
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbBid.Text = dt.Rows[0]["bid"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                // The title is encoded and shown as plain text, while the contents are decoded and
                // written as markup.
                viewbiaoti.InnerHtml = Server.HtmlEncode(dt.Rows[0]["title"].ToString());
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());
                if (dt.Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFujian.Visible = true;
                    // Attachments are stored as one '|'-separated string. For example,
                    // "a.doc|b.pdf" becomes two list items, one per file name.
                    string[] fj = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fj.Length; i++)
                    {
                        BulletedList1.Items.Add(fj[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                //审批详细
                dsinfo = checkBLL.selectCheck_iouid(appiouid);
                // dsinfo now holds the check records, replacing the application row read above.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's original color is saved in a page-level script variable c, which the
                // onmouseout handler below restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//鼠标停留时的颜色
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//鼠标离开时的颜色            
            }
        }
        //下载 bulletedlist
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The item text is used both as the file name under the application folder and as the
            // download name.
            string spath = lspub.filemappath() + "cg\\application\\" + BulletedList1.Items[e.Index].Text;
            try
            {
                string fileExtension = "";
                string fname = BulletedList1.Items[e.Index].Text;
                // LastIndexOf takes only the final extension, so "plan.v2.pdf" gives ".pdf". A
                // name with no dot leaves filetype empty, and that empty value is sent as the
                // content type.
                int dot = fname.LastIndexOf(".");
                string filetype = "";
                if (dot >= 0)
                {
                    // Lower-cased so that ".PDF" matches the ".pdf" case.
                    fileExtension = fname.Substring(dot).ToLower();

                    switch (fileExtension)
                    {
                        case ".doc":
                            filetype = "application/msword";
                            break;
                        case ".docx":
                            filetype = "application/msword";
                            break;
                        case ".xls":
                            filetype = "application/ms-excel";
                            break;
                        case ".xlsx":
                            filetype = "application/ms-excel";
                            break;
                        case ".ppt":
                            filetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            filetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            filetype = "application/pdf";
                            break;
                        case ".jpg":
                            filetype = "image/jpeg";
                            break;
                        case ".gif":
                            filetype = "image/gif";
                            break;
                        case ".png":
                            filetype = "image/png";
                            break;
                        default:
                            filetype = "application/octet-stream";
                            break;
                    }
                }

                // FileShare.Read lets other requests read the same file at the same time.
                using (FileStream fs = new FileStream(spath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // HttpUtility.UrlEncode turns non-ASCII characters in the file name into
                    // %-escapes, so the name survives in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));//指定文件名编码，否则以文件内容为文件名
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = filetype;//指定内容类型
                    // The whole file is read into memory and sent with a single BinaryWrite.
                    byte[] data = new byte[fs.Length];//将文件读入流中
                    fs.Read(data, 0, (int)fs.Length);
                    Response.BinaryWrite(data);//写入文件
                    Response.Flush();//刷新此HTTP输出的所有缓冲区
                    Response.End();//向客户端发送当前所有缓冲的输出，并停止页面执行 
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Handles only request-validation failures, such as input that looks like markup. It
        /// writes a short message with a back link and clears the error so the default error page
        /// is not shown. Other errors pass through unchanged.
        /// </summary>
        protected void Page_Error(object sender, System.EventArgs e)
        {
            Exception ex = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows, and again when rows are rebuilt
            // from view state. Hiding the cell here keeps the first column hidden in every case.
            e.Row.Cells[0].Visible = false;
        }

        /// <summary>
        /// Closes the detail view by hiding it, blanking several of the shown fields and binding an
        /// empty string to GridView2, which binds no rows.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            table_NoticeView.Visible = false;
            lbStaffid.Text = "";
            lbApplicationdate.Text = "";
            lbBid.Text = "";
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
            GridView2.DataSource = "";
            GridView2.DataBind();
        }

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            // Runs the search again with whatever filters are currently entered.
            gvshow();
        }
    }
}
