/*
 * Code-behind for a notice management page where a manager lists, views, creates, edits and
 * deletes notices and their file attachments. Every handler first reloads the manager object from
 * Session["mg"] and redirects to the login page if it is missing. The page toggles three areas:
 * Panel3 holds the list and add form, table_Edit is the edit form, and table_ViewNotice is the
 * read-only view. Uploads are saved into a "notice" folder at once, but they only become
 * attachments when the add or edit form is submitted. On submit, every listed file the user left
 * unchecked is deleted from disk, and the checked names are stored as one '|'-joined string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.IO;
using System.Text;

namespace Web.yw
{
    public partial class notice_manage1 : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer helpers and result holders. A new page instance is built for each
        /// request, so these fields, and the string fields below, start fresh on every postback.
        /// </summary>
        lspublic lspub = new lspublic();
        LS_Login_Notice NoticeBLL = new LS_Login_Notice();
        LS_Allowpaging Allowpages = new LS_Allowpaging();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        LS_Departmentandpost DepartmentandPostBLL = new LS_Departmentandpost();
        LS_Public publicBLL = new LS_Public();
        GARTATRO.Model.mg mg = new mg();
        /// <summary>
        /// Zero-based page index passed to the list query. It is only read from the query string on
        /// the first load; on postbacks it stays 0.
        /// </summary>
        int nPage = 0;
        /// <summary>
        /// Rows per page for the list query. The pager test in viewList compares against the
        /// literal 10, which matches this value.
        /// </summary>
        int Record_Per_Page = 10;
        DataSet ds = new DataSet();
        string strNoticetitle = "";
        string strNoticecontent = "";
        string strDepartment = "";
        /// <summary>
        /// Accumulates the names of checked attachments, for example "a.pdf|b.jpg", and is sent to
        /// the insert or update call. It starts empty on each request because the page instance is
        /// new.
        /// </summary>
        string strFileIsSelected = "";
        protected void Page_Load(object sender, EventArgs e)
        {


            // Response.Redirect with one argument ends the request, so code below never runs with
            // a null session.
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Only the two management ranks compared here may use this page. Any other rank is
            // handed to notice.aspx, and Server.Transfer also ends this request.
            if (mg.mgrank != "单位管理" && mg.mgrank != "主管部门管理")
            {
                Server.Transfer("notice.aspx");
            }

            if (!this.Page.IsPostBack)
            {

                // Department-level managers get the departments returned for their mgind. Those
                // fill the edit dropdown, which gets a leading "所有" entry meaning all departments,
                // and the add checklist.
                if (mg.mgrank == "主管部门管理")
                {
                    dsinfo = DepartmentandPostBLL.selectdepartment(mg.mgind);
                    ddlEditDepartment.DataSource = dsinfo.ds.Tables[0];
                    ddlEditDepartment.DataTextField = "department";
                    ddlEditDepartment.DataBind();
                    // Inserted after DataBind so the bind does not overwrite it. It gives the edit
                    // form a way to keep or choose the all-departments value.
                    ddlEditDepartment.Items.Insert(0, "所有");

                    cblAddDepartment.DataSource = dsinfo.ds.Tables[0];
                    cblAddDepartment.DataTextField = "department";
                    cblAddDepartment.DataBind();
                    cbChoose_Department.Visible = true;
                    // With a single department there is nothing to choose, so it is preselected
                    // and both the checklist and the select-all box are locked.
                    if (cblAddDepartment.Items.Count == 1)
                    {
                        cblAddDepartment.Items[0].Selected = true;
                        cblAddDepartment.Enabled = false;
                        cbChoose_Department.Checked = true;
                        cbChoose_Department.Enabled = false;
                    }

                }
                else
                {
                    // Unit-level managers can only post to their own department. The one item is
                    // added, preselected and locked.
                    if (mg.mgrank == "单位管理")
                    {
                        ddlEditDepartment.Items.Add(mg.mgdep);

                        cblAddDepartment.Items.Add(mg.mgdep);
                        cblAddDepartment.Items[0].Selected = true;
                        cblAddDepartment.Enabled = false;
                        cbChoose_Department.Checked = true;
                        cbChoose_Department.Enabled = false;
                    }
                }

                cblFileList.Items.Clear();
                cblFileNameListEdit.Items.Clear();

                // Convert.ToInt32 returns 0 for a missing Page parameter, so a plain visit shows
                // the first page. "?Page=2" requests index 2.
                nPage = Convert.ToInt32(Request.QueryString["Page"]);
                viewList();


            }
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            viewList();
        }

        /// <summary>
        /// Creates notices from the add form. Attachments come first, then the target departments
        /// decide how many records addnotice writes.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Input is HTML-encoded before storage. The edit loader decodes it again before
            // placing it back in the text boxes.
            strNoticetitle = HttpUtility.HtmlEncode(tbNoticetitle.Text.Trim());
            strNoticecontent = HttpUtility.HtmlEncode(tbNoticecontent.Text.Trim());


            // Uploaded files wait in this folder. Unchecked ones are removed here so only attached
            // files remain after submit.
            string filepath = lspub.filemappath() + "notice";
            if (cblFileList.Items.Count > 0)
            {
                if (Directory.Exists(filepath))
                {
                    for (int f = 0; f < cblFileList.Items.Count; f++)
                    {
                        if (cblFileList.Items[f].Selected)
                        {
                            strFileIsSelected = strFileIsSelected + cblFileList.Items[f].Text + "|";
                        }
                        else
                        {
                            File.Delete(filepath + "\\" + cblFileList.Items[f].Text);
                        }
                    }
                    // Drops the separator left after the last name, turning "a.pdf|b.jpg|" into
                    // "a.pdf|b.jpg".
                    strFileIsSelected = strFileIsSelected.TrimEnd('|');

                }

            }

            int SelectThisOne = 0;
            int AllSelected = 0;
            // Counts checked departments so the branches below can tell none, all, or some.
            for (int a = 0; a < cblAddDepartment.Items.Count; a++)
            {
                if (cblAddDepartment.Items[a].Selected)
                    AllSelected++;
            }

            if (AllSelected == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择单位。')</script>");
                return;
            }
            else
            {
                // A one-item list means the department is fixed (unit rank, or a department
                // manager with one department), so mg.mgdep is stored.
                if (cblAddDepartment.Items.Count == 1)
                {
                    strDepartment = mg.mgdep;
                    addnotice();
                }
                else
                {
                    // If every department in a longer list is checked, a single notice is stored
                    // with the "所有" value instead of one row per department.
                    if (AllSelected == cblAddDepartment.Items.Count)
                    {
                        strDepartment = "所有";
                        addnotice();
                    }
                    else
                    {
                        // For a partial selection, one notice is inserted per checked department,
                        // each with the same title, content and attachment string. For example,
                        // checking 2 of 5 departments makes 2 records.
                        for (int i = 0; i < cblAddDepartment.Items.Count; i++)
                        {
                            if (cblAddDepartment.Items[i].Selected)
                            {
                                strDepartment = cblAddDepartment.Items[i].Text;
                                addnotice();
                            }
                        }
                    }
                }
                // Refreshes the list and clears the add form. This runs even if an insert reported
                // an error, because addnotice only returns from itself.
                viewList();

                tbNoticetitle.Text = "";
                tbNoticecontent.Text = "";
                lbFileNameList.Visible = false;
                cblFileList.Items.Clear();
            }

        }
        /// <summary>
        /// Inserts one notice using the strNotice*, strDepartment and strFileIsSelected fields. The
        /// caller must set these first, and may call this several times with a different
        /// strDepartment each time.
        /// </summary>
        private void addnotice()
        {
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Title, content, the manager's mgind and the department must all be non-empty.
            // Otherwise nothing is stored and an incomplete-submission alert is shown.
            if (strNoticetitle != "" && strNoticecontent != "" && mg.mgind != "" && strDepartment != "")
            {
                transitinfo strO = NoticeBLL.insnotice(strNoticetitle, strNoticecontent, mg.mgind, strDepartment, mg.mgname, mg.mgid, rblView.Text,strFileIsSelected.Trim());
                if (strO.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strO.strException + "')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交内容不完整。')</script>");
                return;
            }

        }
        /// <summary>
        /// Loads the current page of this manager's notices (filtered by mgid) into GridView1. It
        /// builds the pager, shows the list panel and hides the edit and view areas. Handlers call
        /// it after every change.
        /// </summary>
        private void viewList()
        {
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Asks for Record_Per_Page rows at page nPage. dsrowscount is used below as the total
            // row count for paging.
            dsinfo = NoticeBLL.selectnotice(Record_Per_Page, nPage, mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();

                // The pager HTML is built only when the total exceeds one page. For example, 25
                // rows gives links back to this same file name; 8 rows clears the pager.
                if (dsinfo.dsrowscount > 10)
                {
                    string url_page = Path.GetFileName(Request.Path);
                    allowpaging aptemp = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, url_page, "");
                    allowpage.InnerHtml = aptemp.strHtml;
                }
                else
                {
                    allowpage.InnerHtml = "";
                }
                // The bulk delete button only makes sense when rows are shown.
                if (GridView1.Rows.Count > 0)
                {
                    btDelAll.Visible = true;
                }
                else
                {
                    btDelAll.Visible = false;
                }

                Panel3.Visible = true;


                // Hides the edit form and the view so the list is the only detail area on screen.
                table_Edit.Visible = false;
                table_ViewNotice.Visible = false;
            }
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        protected void btEditNotice_Click(object sender, EventArgs e)
        {
            // Saves the edit form for the notice whose id is held in lbEditId.
            // GridView1_RowDeleting fills that label when the form opens.
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            string filepath = lspub.filemappath() + "notice";
            // Same attachment rule as adding: checked files are kept and joined with '|',
            // unchecked files are deleted if they still exist on disk.
            if (cblFileNameListEdit.Items.Count > 0)
            {

                for (int f = 0; f < cblFileNameListEdit.Items.Count; f++)
                {
                    if (cblFileNameListEdit.Items[f].Selected)
                    {
                        strFileIsSelected = strFileIsSelected + cblFileNameListEdit.Items[f].Text + "|";
                    }
                    else
                    {

                        if (File.Exists(filepath + "\\" + cblFileNameListEdit.Items[f].Text))
                        {
                            File.Delete(filepath + "\\" + cblFileNameListEdit.Items[f].Text);
                        }


                    }
                }
                strFileIsSelected = strFileIsSelected.TrimEnd('|');
            }

            // lbEditId must hold a number here. It is only filled when the edit form is opened
            // from the grid.
            int id = Convert.ToInt32(lbEditId.Text);
            strNoticetitle = HttpUtility.HtmlEncode(tbEditNoticetitle.Text.Trim());
            // Content is encoded but not trimmed here, unlike the title.
            strNoticecontent = HttpUtility.HtmlEncode(tbEditNeirong.Text);
            strDepartment = ddlEditDepartment.Text.Trim();

            transitinfo strO = NoticeBLL.updatenotice(id, strNoticetitle, strNoticecontent, mg.mgind, strDepartment, mg.mgname, mg.mgid, rblEditView.Text, strFileIsSelected);


            if (strO.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strO.strException + "')</script>");
                return;
            }
            else
            {
                viewList();
                lbEditId.Text = "";
                tbEditNoticetitle.Text = "";
                tbEditNeirong.Text = "";
                //防止在文件多的是情况下提交失败。
                cblFileNameListEdit.Items.Clear();
                lbFileNameListEdit.Visible = false;

                // Clears any edit-row state on the grid after saving.
                GridView1.EditIndex = -1;
                // rowsnum is the count reported by the update. Zero means no record changed, and
                // the user is told the edit failed.
                if (strO.rowsnum > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改成功。')</script>");
                    tbEditNoticetitle.Text = "";
                    tbEditNeirong.Text = "";
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>");
                }
            }
        }

        /// <summary>
        /// Leaves the read-only view: shows the list panel again and blanks the detail labels so
        /// old values do not show next time.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {

            table_ViewNotice.Visible = false;
            Panel3.Visible = true;

            lbNoticemanages.Text = "";
            lbNoticedate.Text = "";
            lbIndustry.Text = "";
            lbDepartment.Text = "";
            lbNoticetitle.Text = "";
            lbNoticecontent.Text = "";
        }

        /// <summary>
        /// Select command on a grid row. It opens the read-only view of that notice and hides the
        /// list panel.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Panel3.Visible = false;
            table_ViewNotice.Visible = true;

            // Cell 1 holds the notice id. It is hidden by GridView1_RowCreated but its text is
            // still read here.
            int id = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString());
            dsinfo = NoticeBLL.selectnotice(id);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                ds = dsinfo.ds;
                dsinfo = null;
                lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
                lbNoticedate.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
                lbIndustry.Text = ds.Tables[0].Rows[0]["industry"].ToString();
                lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
                lbNoticetitle.Text = ds.Tables[0].Rows[0]["noticetitle"].ToString();
                lbNoticecontent.Text = ds.Tables[0].Rows[0]["noticecontent"].ToString();



                BulletedList1.Items.Clear();
                // The stored attachment string is split on '|' into one download link per file.
                // For example, "a.pdf|b.jpg" gives two items. An empty string gives none.
                if (ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                {
                    string[] arr_file_name = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < arr_file_name.Length; i++)
                    {
                        BulletedList1.Items.Add(arr_file_name[i]);//切割字符重新赋值
                    }
                }
            }
        }

        /// <summary>
        /// 数据样式变化
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover highlight. The script saves the old background in c on
            // mouseover and restores it on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
            }
        }


        /// <summary>
        /// Saves a file for the add form right away and lists it pre-checked in cblFileList. It
        /// stays on disk until btAddNotice_Click keeps or deletes it.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {

            string filename = FileUpload1.FileName;
            // Names that publicBLL.Filename rejects are refused with the allowed-types alert, and
            // nothing is saved.
            bool isAllowed = publicBLL.Filename(filename);
            if (!isAllowed)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>");
                return;
            }

            // A yyyyMMddHHmmss timestamp and an underscore are added before the name, so uploading
            // a.pdf twice in different seconds gives two distinct files.
            string myname = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + filename;

            string virtualpath = lspub.filemappath() + "notice";
            if (Directory.Exists(virtualpath) == false)
            {
                Directory.CreateDirectory(virtualpath);
            }
            string path = virtualpath + "\\" + myname;
            FileUpload1.SaveAs(path);
            // The stored name, prefix included, is what later joins the attachment string and the
            // download path.
            cblFileList.Items.Add(myname);
            cblFileList.Items.FindByValue(myname).Selected = true;
            lbFileNameList.Visible = true;
        }

        /// <summary>
        /// Same as btUpload_Click, but for the edit form. The file is added pre-checked to
        /// cblFileNameListEdit.
        /// </summary>
        protected void btUploadEdit_Click(object sender, EventArgs e)
        {
            string filename = FileUploadEdit.FileName;
            bool isAllowed = publicBLL.Filename(filename);
            if (!isAllowed)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>");
                return;
            }
            string myname = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + filename;
            string virtualpath = lspub.filemappath() + "notice";
            if (Directory.Exists(virtualpath) == false)
            {
                Directory.CreateDirectory(virtualpath);
            }
            string path = virtualpath + "\\" + myname;
            FileUploadEdit.SaveAs(path);

            cblFileNameListEdit.Items.Add(myname);
            cblFileNameListEdit.Items.FindByValue(myname).Selected = true;
            lbFileNameListEdit.Visible = true;
        }
        /// <summary>
        /// Hides the id column on every row type, header included. The handlers still read its
        /// text.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
        }

        /// <summary>
        /// Header "select all" box: sets or clears the CheckBox1 in every row on the current page.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ck = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");

            if (ck.Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox ckb = ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1"));
                    ckb.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox ckb = ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1"));
                    ckb.Checked = false;
                }
            }
        }

        /// <summary>
        /// Deletes each checked row's notice. For each one it first reads the record to remove its
        /// attachment files, then deletes the record.
        /// </summary>
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            for (int r = 0; r < GridView1.Rows.Count; r++)
            {

                CheckBox CheckBox1 = ((CheckBox)GridView1.Rows[r].FindControl("CheckBox1"));

                if (CheckBox1.Checked)
                {
                    // The id comes from the hidden cell 1 of the row.
                    int strNoticeId = Convert.ToInt32(GridView1.Rows[r].Cells[1].Text.Trim());
                    dsinfo = NoticeBLL.selectnotice(strNoticeId);
                    // Attachment files are removed before the record is deleted, because the
                    // attachment names can only be read from the record.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                        {

                            string filepath = lspub.filemappath() + "notice";
                            if (Directory.Exists(filepath))
                            {
                                string[] attachment = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                                for (int i = 0; i < attachment.Length; i++)
                                {
                                    if (File.Exists(filepath + "\\" + attachment[i]))
                                    {
                                        File.Delete(filepath + "\\" + attachment[i]);
                                    }
                                }
                            }
                        }
                    }

                    // The first failed delete shows its message and returns. Later rows are not
                    // processed and the list is not refreshed.
                    trinfo = NoticeBLL.delnotice(strNoticeId);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;

                    }
                }
            }

            viewList();
        }

        /// <summary>
        /// Sends a clicked attachment to the browser as a download. The file path is built from the
        /// notice folder and the item's text.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {            
            string dowmloadfilename = lspub.filemappath() + "notice" + '\\' + BulletedList1.Items[e.Index].Text;
            try
            {
                string ext = ""; 
                string FileNameEnd = BulletedList1.Items[e.Index].Text;
                //获得后缀名
                int dotIndex = FileNameEnd.LastIndexOf(".");
                string contentType = "";
                // The content type is chosen from the lower-cased extension. For example, "X.PDF"
                // maps to application/pdf. With no dot, contentType stays empty.
                if (dotIndex >= 0)
                {
                    ext = FileNameEnd.Substring(dotIndex).ToLower();
                    switch (ext)
                    {
                        case ".doc":
                            contentType = "application/msword";
                            break;
                        case ".docx":
                            contentType = "application/msword";
                            break;
                        case ".xls":
                            contentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            contentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            contentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            contentType = "application/pdf";
                            break;
                        case ".jpg":
                            contentType = "image/jpeg";
                            break;
                        case ".gif":
                            contentType = "image/gif";
                            break;
                        case ".png":
                            contentType = "image/png";
                            break;
                        // Extensions not listed here, such as .txt, are sent as text/html.
                        default:
                            contentType = "text/html";
                            break;
                    }
                }
                // Reads the whole file into one buffer and writes it with an attachment header.
                // The file name is URL-encoded so non-ASCII names survive in the header.
                using (System.IO.FileStream readFile = new System.IO.FileStream(dowmloadfilename, System.IO.FileMode.OpenOrCreate))
                {
                    
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    //设置下载文件名
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流为简体中文
                    Response.ContentType = contentType;//按后缀名设置输出文件类型
                    byte[] readByte = new byte[readFile.Length];
                    readFile.Read(readByte, 0, (int)readFile.Length);
                    Response.BinaryWrite(readByte);
                    Response.Flush();
                    Response.End();
                    readFile.Close();
                    readFile.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }            
        }
        /// <summary>
        /// Page-level error hook. Request validation raises HttpRequestValidationException when
        /// posted text looks like markup, and that case is turned into a short message with a back
        /// link.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            // Get last error from the server 
            Exception exc = Server.GetLastError();

            // Handle specific exception. 
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                // ClearError marks the error as handled, so ASP.NET does not show its own error
                // page.
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }

        }
        /// <summary>
        /// 删除记录之前
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The grid's Delete command is used here to open the edit form, not to delete. It
            // loads the row's notice, checks ownership and fills the edit controls.
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = NoticeBLL.selectnotice(Convert.ToInt32(((GridView)sender).Rows[e.RowIndex].Cells[1].Text.ToString().Trim()));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                ds = dsinfo.ds;
                dsinfo = null;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the manager whose mgid matches the stored managerid may edit. Anyone
                    // else gets an alert and the form stays closed.
                    if (ds.Tables[0].Rows[0]["managerid"].ToString() != mg.mgid)
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                        return;
                    }
                }
                Panel3.Visible = false;
                table_Edit.Visible = true;

                lbEditId.Text = ds.Tables[0].Rows[0]["id"].ToString();
                // Decodes what btAddNotice_Click and btEditNotice_Click stored HTML-encoded, so
                // the user edits the plain text.
                tbEditNoticetitle.Text = HttpUtility.HtmlDecode(ds.Tables[0].Rows[0]["noticetitle"].ToString());
                tbEditNeirong.Text = HttpUtility.HtmlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());

                // The dropdown is set only when the stored department is one of its items.
                // Otherwise the current selection is kept.
                if (ddlEditDepartment.Items.FindByText(ds.Tables[0].Rows[0]["department"].ToString()) != null)
                {
                    ddlEditDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
                }

                rblEditView.Text = ds.Tables[0].Rows[0]["noviceview"].ToString();

                // Existing attachments are listed pre-checked. Unchecking one before saving
                // deletes that file in btEditNotice_Click.
                cblFileNameListEdit.Items.Clear();
                if (ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFileNameListEdit.Visible = true;
                    string[] arr_file_name = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < arr_file_name.Length; i++)
                    {
                        cblFileNameListEdit.Items.Add(arr_file_name[i]);
                        cblFileNameListEdit.Items.FindByValue(arr_file_name[i]).Selected = true;
                    }

                }

                //将光标定位在标题输入框上
                this.Page.SetFocus("tbEditNoticetitle");
            }
        }

        /// <summary>
        /// Select-all box for the add form's department list. Checking it selects every department;
        /// unchecking it clears them all.
        /// </summary>
        protected void cbChoose_Department_CheckedChanged(object sender, EventArgs e)
        {
            if (cbChoose_Department.Checked)
            {
                for (int i = 0; i < cblAddDepartment.Items.Count; i++)
                {
                    cblAddDepartment.Items[i].Selected = true;

                }
            }
            else
            {
                cblAddDepartment.ClearSelection();
            }
        }
    }
}
