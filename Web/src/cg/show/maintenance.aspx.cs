/*
 * Shows the detail entries recorded against one maintenance record and lets a signed-in user add
 * entries with attachments. The record is identified by the "iouid" query string and kept in
 * lbConid across postbacks. On the first request, Page_Load fills the title and the grid.
 * Selecting a grid row swaps the add table for a view of that entry, and btBack swaps them back.
 * Uploads are saved at once into the cg/wb folder and listed in cblFileList. btAddNotice keeps the
 * checked files as the entry's '|'-joined attachment list, deletes the unchecked files from disk,
 * and then inserts the entry.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show
{
    public partial class maintenance : System.Web.UI.Page
    {
        /// <summary>
        /// Reassigned by each business call and read right after it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Maintenance maintenanceBLL = new CG.BLL.CG_Maintenance();
        CG.BLL.CG_Maintenancedetails MaintenancedetailsBLL = new CG.BLL.CG_Maintenancedetails();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request loads data. Postbacks rely on lbConid's view state for the
            // record id.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Without an id, the page shows an alert and sends the browser to
                // maintenanceadd.aspx.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    lbConid.Text = Request.QueryString["iouid"];
                    viewTitle();
                    gvshow();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据读取异常');window.location.href='maintenanceadd.aspx'</script>");
                    return;
                }
            }
        }
        private void viewTitle()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The title comes from the first matching row. If no row is found, lbConname is left
            // unchanged.
            dsinfo = maintenanceBLL.selectMaintenance(lbConid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbConname.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
            }
        }
        /// <summary>
        /// Rebinds the entries for lbConid and always returns the page to the add view.
        /// </summary>
        private void gvshow()
        {
            dsinfo = MaintenancedetailsBLL.selectMaintenancedetails(lbConid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            tableAdd.Visible = true;
            tableView.Visible = false;
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 holds the entry id. GridView1_RowCreated hides that column, but its Text can
            // still be read on the server.
            string id = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = MaintenancedetailsBLL.selectMaintenancedetails_id(id);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tableView.Visible = true;
                tableAdd.Visible = false;
                BulletedList1.Items.Clear();
                DataTable dt = new DataTable();
                dt = dsinfo.ds.Tables[0];
                // The title is stored HTML-encoded by btAddNotice, so setting InnerHtml here shows
                // it as plain text.
                viewbiaoti.InnerHtml = dt.Rows[0]["title"].ToString();
                // The contents are stored HTML-encoded and decoded here, so InnerHtml renders them
                // as markup.
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());
                // The attachment label is shown only when the '|'-joined list is non-empty. For
                // example, "x.doc|y.pdf" gives two links.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] flArr = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < flArr.Length; i++)
                    {
                        BulletedList1.Items.Add(flArr[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Uses the same download steps as for uploads, reading from the cg/wb folder where
            // btUpload saves files.
            string zlsysq = lspub.filemappath() + @"cg/wb\" + BulletedList1.Items[e.Index].Text;
            try
            {
                string extension = "";
                string longfile = BulletedList1.Items[e.Index].Text;
                int i1 = longfile.LastIndexOf(".");
                string filetype = "";
                if (i1 >= 0)
                {
                    extension = longfile.Substring(i1).ToLower();
                    switch (extension)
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
                using (FileStream fs = new FileStream(zlsysq, FileMode.OpenOrCreate))    //using,保证出错后可以关闭文档
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Response.ContentType = filetype;
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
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
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so the id column is hidden throughout the grid.
            e.Row.Cells[0].Visible = false;
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            tableAdd.Visible = true;
            tableView.Visible = false;
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void btUpload_Click(object sender, EventArgs e)
        {
            string fileName = FileUpload1.FileName;
            string[] blocked = { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".cer", ".cdx", ".config", ".cshtml", ".vbhtml", ".master", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".exe", ".dll", ".bat", ".cmd" };
            // The extension is lowercased before matching. For example, "Run.EXE" becomes ".exe"
            // and is refused.
            if (Array.IndexOf(blocked, Path.GetExtension(fileName).ToLower()) >= 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不允许上传此类型文件。')</script>");
                return;
            }
            // Adds a yyyyMMddHHmmss prefix, so the same name uploaded in different seconds does
            // not overwrite an earlier file.
            string newfileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileName;
            string filepath = lspub.filemappath() + @"cg/wb";
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            string filepath2 = filepath + @"\" + newfileName;
            FileUpload1.SaveAs(filepath2);
            // The item's text and value are both the saved name. It starts checked, so it is kept
            // unless the user unchecks it before saving.
            cblFileList.Items.Add(newfileName);
            cblFileList.Items.FindByValue(newfileName).Selected = true;
            lbFileNameList.Visible = true;
        }
        /// <summary>
        /// Only request-validation failures, such as markup typed into a field, are handled. The
        /// page writes a message with a back link, and ClearError suppresses the default error
        /// page. Other errors pass through unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Title and contents are HTML-encoded before storage. The view side decodes the
            // contents.
            string title = System.Web.HttpUtility.HtmlEncode(tbTitle.Text.Trim());
            string contents = System.Web.HttpUtility.HtmlEncode(content1.InnerText);
            string fjList = "";
            string filepath = lspub.filemappath() + @"cg/wb";
            // Checked files are joined with '|', and unchecked files are deleted from disk. For
            // example, checked a, unchecked b and checked c give "a|c", and b is deleted.
            if (cblFileList.Items.Count > 0 && Directory.Exists(filepath))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        fjList = fjList + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        File.Delete(filepath + @"\" + cblFileList.Items[i].Text);
                    }
                }
                fjList = fjList.TrimEnd('|');
            }

            // An entry needs a title and a record id. The contents may be empty.
            if (!string.IsNullOrWhiteSpace(title) && !string.IsNullOrWhiteSpace(lbConid.Text))
            {
                trinfo = MaintenancedetailsBLL.insMaintenancedetails(lbConid.Text, title, contents, fjList.Trim(), mg.mgid, mg.mgname);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    // On success the grid is refreshed and the page returns to the add view.
                    gvshow();
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }
        }
        /// <summary>
        /// Refreshes the entry grid.
        /// </summary>
        protected void ddlPm_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvshow();
        }
        protected void linkmaintenanceadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("maintenanceadd.aspx");
        }
    }
}
