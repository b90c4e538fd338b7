/*
 * Shows the notices visible to the logged-in manager in a paged grid, shows one notice's details
 * and attachment list, and streams attachments for download. On first load it also empties the
 * shared temp folder at most once per calendar day, using the updatetime stored by LS_System as
 * the marker. Selecting a grid row hides the list table and shows the detail table; btBack
 * reverses that.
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
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.yw
{
    /// <summary>
    /// Code-behind whose protected fields bind to same-named controls in the markup; the list and
    /// detail views are two tables toggled by Visible.
    /// </summary>
    public class notice1 : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HtmlGenericControl table_ListNotice;
        protected GridView GridView1;
        protected HtmlTableCell allowpage;
        protected HtmlTable table_NoticeView;
        protected HtmlGenericControl viewbiaoti;
        protected HtmlGenericControl viewneirong;
        protected Label lbFujian;
        protected BulletedList BulletedList1;
        protected Label lbNoticemanages;
        protected Label lbNoticedate;
        protected Label lbIndustry;
        protected Label lbDepartment;
        protected Button btBack;

        GZ.BLL.GZ_Permission gz_permissionBLL = new GZ.BLL.GZ_Permission();

        /// <summary>
        /// Page size used both for the notice query and for the pager, so the two stay in step.
        /// </summary>
        int Record_Per_Page = 10;

        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_Login_Notice NoticeBLL = new GARTATRO.BLL.LS_Login_Notice();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.datasetinfo dsinfo;
        DataSet ds;
        lspublic lspub = new lspublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null) Response.Redirect("../default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];
 
                
                // The system information row supplies updatetime, the date the temp folder was
                // last emptied.
                dsinfo = systemBLL.selectInformation();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ds = dsinfo.ds;
                dsinfo = null;
                //消息临时文件夹删除
                if (ds.Tables[0].Rows[0]["updatetime"].ToString() != "")
                {
                    try
                    {
                        // Compares calendar days as yyyy-MM-dd text; when they differ, the temp
                        // folder is emptied and updatetime is advanced, which only happens when
                        // the folder exists. Any exception is swallowed so the notice list still
                        // loads.
                        if (Convert.ToDateTime(ds.Tables[0].Rows[0]["updatetime"].ToString()).ToString("yyyy-MM-dd") != DateTime.Now.ToString("yyyy-MM-dd"))
                        {

                            string pathtemp = lspub.filemappath() + "temp";
                            bool boo = System.IO.Directory.Exists(pathtemp);
                            if (boo == true)
                            {
                                publicBLL.delfile(pathtemp);
                                //更新表中的时间
                                systemBLL.updateinformation_updatetime();
                            }
                        }

                    }
                    catch { }  
                }

                //加载显示范围
                dsinfo = this.gz_permissionBLL.selectpermission_Industry(this.mg.mgid);
                // The industry permission result is only checked for an error here; the notices
                // below are filtered by the manager's mgind and mgdep.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // A missing Page parameter converts to 0; a non-numeric one throws
                // FormatException.
                int page = Convert.ToInt32(Request.QueryString["Page"]);
                // selectnotice returns one page of rows in ds and the total count across all pages
                // in dsrowscount.
                dsinfo = NoticeBLL.selectnotice(Record_Per_Page,page,this.mg.mgind,this.mg.mgdep);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();


                //加载分页
                if (dsinfo.dsrowscount > Record_Per_Page)
                {
                    string FileNames = Path.GetFileName(Request.Path);
                    GARTATRO.Model.allowpaging ap = this.Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, page, FileNames,"");
                    this.allowpage.InnerHtml = ap.strHtml;
                }
                else this.allowpage.InnerHtml = "";

            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Assumes at least six columns per data row.
                e.Row.Cells[5].Width = 60;
            }
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            table_ListNotice.Visible = true;
            this.table_NoticeView.Visible = false;
            this.lbNoticemanages.Text = "";
            this.lbNoticedate.Text = "";
            lbIndustry.Text = "";
            lbDepartment.Text = "";
            this.viewbiaoti.InnerHtml = "";
            this.viewneirong.InnerHtml = "";
        }

        /// <summary>
        /// Reads the notice id from the first cell, which RowCreated hides from view, then loads
        /// that notice and fills the detail view.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {

            this.table_NoticeView.Visible=true;
            this.table_ListNotice.Visible = false;
            this.BulletedList1.Items.Clear();
            int id = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString());
            dsinfo = NoticeBLL.selectnotice(id);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            lbNoticemanages.Text = dsinfo.ds.Tables[0].Rows[0]["noticemanages"].ToString();
            lbNoticedate.Text = dsinfo.ds.Tables[0].Rows[0]["noticedate"].ToString();
            lbIndustry.Text = dsinfo.ds.Tables[0].Rows[0]["industry"].ToString();
            lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
            this.viewbiaoti.InnerHtml = dsinfo.ds.Tables[0].Rows[0]["noticetitle"].ToString();
            // The stored content is HTML-decoded and assigned as InnerHtml so its markup renders.
            this.viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["noticecontent"].ToString());
            if (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
            {
                this.lbFujian.Visible = true;
                string strAttachment = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim();
                // The attachment field holds file names separated by '|', e.g. "a.doc|b.pdf" gives
                // two list items.
                string[] fujian = strAttachment.Split(new char[] { '|' });
                BulletedList1.Items.Clear();
                for (int i = 0; i < fujian.Length; i++) this.BulletedList1.Items.Add(fujian[i]);
            }
            else this.lbFujian.Visible = false;
        }

        protected void btManage_Click(object sender, EventArgs e)
        {
            Response.Redirect("notice_manage.aspx");
        }

        #region 下载
        /// <summary>
        /// Hides the first column, which holds the notice id, on every row including the header.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        /// <summary>
        /// Streams the clicked attachment from the notice folder, using the list item's text as the
        /// file name.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string path = lspub.filemappath() + "notice\\" + BulletedList1.Items[e.Index].Text;

            #region
            try
            {
                string fileType = "";
                string filename = this.BulletedList1.Items[e.Index].Text;
                int row = filename.LastIndexOf(".");
                string mimetype = "";
                // Maps known extensions to a content type and anything else to text/html; a name
                // with no dot leaves the content type empty.
                if (row >= 0)
                {
                    fileType = filename.Substring(row).ToLower();
                    switch (fileType)
                    {
                        case ".doc":
                            mimetype = "application/msword";
                            break;
                        case ".docx":
                            mimetype = "application/msword";
                            break;
                        case ".xls":
                            mimetype = "application/ms-excel";
                            break;
                        case ".xlsx":
                            mimetype = "application/ms-excel";
                            break;
                        case ".ppt":
                            mimetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            mimetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            mimetype = "application/pdf";
                            break;
                        case ".jpg":
                            mimetype = "image/jpeg";
                            break;
                        case ".gif":
                            mimetype = "image/gif";
                            break;
                        case ".png":
                            mimetype = "image/png";
                            break;
                        default:
                            mimetype = "text/html";
                            break;
                    }
                }

                using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // HttpUtility.UrlEncode encodes the file name as UTF-8 for the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(this.BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = mimetype;
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    // Response.End ends the request by throwing ThreadAbortException, so the
                    // Close/Dispose lines after it do not run; the using block disposes the
                    // stream.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }

            #endregion

        }
        #endregion
        /// <summary>
        /// Hides the first column exactly as GridView1_RowCreated does.
        /// </summary>
        protected void GridView1_RowCreated1(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
    }
}
