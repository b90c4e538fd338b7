/*
 * Shows one plan record, chosen by the "id" query value, for editing; lets the user move it to a
 * next state; and manages its attachments, which the data layer keeps as one '|'-joined string of
 * file names. show fills the labels and state choices from selectplanbbs and then calls
 * show_syatt, which splits that string into rows of GridView1. The save, upload and delete
 * handlers each rebuild the string from the grid's current rows in strFileIsSelected, write it
 * back through sy_planbbsBLL and redisplay. Attachment files sit in a subfolder named by the first
 * six characters of each name, and downloads and deletes check the path with inattachmentdir
 * first.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SY.BLL;
using System.Text;
using System.IO;
using System.Data;

namespace Web.sy.show
{
    public partial class planbbsdetails : System.Web.UI.Page
    {
        /// <summary>
        /// Reused for both the plan query and the attachment query, so show_syatt overwrites what
        /// show loaded.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        SY.BLL.SY_Planbbs sy_planbbsBLL = new SY.BLL.SY_Planbbs();
        /// <summary>
        /// Collects '|'-separated names during one request; the page object is new for each
        /// request, so it starts empty in every handler.
        /// </summary>
        string strFileIsSelected = "";
        /// <summary>
        /// Replaced by the Session value on the first load.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip show so that values typed into the controls are not overwritten
            // before the click handlers read them; the handlers call show or show_syatt
            // themselves.
            if (!Page.IsPostBack)
            {
                // Response.Redirect with only a URL ends the request, so the cast and show are not
                // reached without a session.
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                show();
            }
        }
        //显示数据
        private void show()
        {
            // Requires the id to be both present and non-empty; otherwise every control stays
            // blank.
            if (Server.UrlDecode(Request.QueryString["id"])!=""&&Request.QueryString["id"] != null)
            {
                // The id is kept in lbId, which survives postbacks, so the handlers read lbId.Text
                // instead of the query string.
                lbId.Text = Request.QueryString["id"];
                // 获取计划内容并显示。
                dsinfo = sy_planbbsBLL.selectplanbbs(lbId.Text);
                // A non-null strException means the query failed; its text is shown in an alert
                // and no control is filled.
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // An unknown id gives zero rows and leaves the page empty.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    hlYulan.NavigateUrl = "planbbsdetailsview.aspx?id=" + lbId.Text;
                    tbZhunbei.Text = dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString();

                    lbCourse.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                    lbCoursecode.Text = dsinfo.ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                    lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString().Trim();
                    lbGrade.Text = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString().Trim();
                    lbPaixu.Text = dsinfo.ds.Tables[0].Rows[0]["paixu"].ToString().Trim();

                    // Cleared because show runs again after a save, and the items would otherwise
                    // be added twice.
                    rblState.Items.Clear();
                    // Offers the stored state plus the next one, with the stored state selected;
                    // for example "确认" lists "确认" and "开放". "关闭" lists three choices with "关闭" at
                    // index 1 selected. "已发送" redirects to the read-only view page, and any other
                    // value leaves the list empty.
                    switch (dsinfo.ds.Tables[0].Rows[0]["state"].ToString())
                    {
                        case "编辑":
                            rblState.Items.Add("编辑");
                            rblState.Items.Add("确认");
                            rblState.Items[0].Selected = true;
                            break;
                        case "确认":
                            rblState.Items.Add("确认");
                            rblState.Items.Add("开放");
                            rblState.Items[0].Selected = true;
                            break;
                        case "开放":
                            rblState.Items.Add("开放");
                            rblState.Items.Add("关闭");
                            rblState.Items[0].Selected = true;
                            break;
                        case "关闭":
                            rblState.Items.Add("开放");
                            rblState.Items.Add("关闭");
                            rblState.Items.Add("完成并发送教案");
                            rblState.Items[1].Selected = true;
                            break;
                        case "已发送":
                            Response.Redirect("planbbsdetailsview.aspx?id=" + lbId.Text);
                            break;
                        default:
                            break;
                    }

                    // The contents are stored HTML-encoded by btAddNotice_Click, so they are
                    // decoded back to markup here.
                    content1.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    //获取附件信息并显示
                    show_syatt();
                }
            }
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            //计划更新
            string str_contents = System.Web.HttpUtility.HtmlEncode(content1.InnerText);
            string str_syzhunbei = tbZhunbei.Text.Trim();
            //获到附件
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lbtn = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += lbtn.Text.Trim() + "|";
            }
            // Removes the separator left by the last loop pass.
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            string str_state = rblState.SelectedItem.Text;
            // This choice is an action label; the stored state becomes "已发送", which makes the next
            // show redirect to the view page.
            if (str_state == "完成并发送教案") { str_state = "已发送"; }
            
            // The course, semester, grade, title and order values come from labels that show
            // filled and view state kept; lbPaixu must parse as an Int16.
            trinfo = sy_planbbsBLL.updatesData(lbId.Text, str_contents, str_syzhunbei, strFileIsSelected.Trim(), str_state, lbSemester.Text, lbCoursecode.Text, lbGrade.Text, lbTitle.Text, Convert.ToInt16(lbPaixu.Text.ToString(), mg.cu()));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                // 成功后重新显示
                show();
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError().GetBaseException();
            // Handles posted markup that request validation rejects before any handler runs.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                // Clearing the error stops the default error page, so the response holds only the
                // message and the back link.
                HttpContext.Current.Server.ClearError();
            }
        }

       protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            LinkButton lbtn = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("filename");
            // Uploads are named with a "yyyyMMddHHmmss_" prefix and saved under
            // "sy/attachment/yyyyMM", so the first six characters of the name are its folder.
            string path = lspub.filemappath() + "sy\\attachment\\" + lbtn.Text.Substring(0, 6) + "\\" + lbtn.Text.Trim();
            // The file is removed only if its resolved path lies inside the attachment root and it
            // exists; the list entry is dropped either way.
            if (inattachmentdir(path) && File.Exists(path))
            {
                File.Delete(path);
            }


            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lbtn_sh = (LinkButton)GridView1.Rows[i].FindControl("filename");
                // Every row whose trimmed name equals the deleted one is left out, so duplicate
                // entries go together.
                if (lbtn_sh.Text.Trim() != lbtn.Text.Trim())
                    strFileIsSelected += lbtn_sh.Text.Trim() + "|";
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
            // The stored list is read back by show_syatt, so the grid reflects what was saved.
            trinfo = sy_planbbsBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            //获取附件信息并显示
            show_syatt();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbtn = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
            // Shorter names cannot hold the six-character folder prefix, and the click does
            // nothing.
            if (lbtn.Text.Length >= 6)
            { 
                string path = lspub.filemappath() + "sy\\attachment\\" + lbtn.Text.Substring(0, 6) + "\\";
                string filename = lbtn.Text;
                downsyatt(path, filename);

            }
        }
        /// <summary>
        /// Sends one attachment as a download, choosing the content type from the extension and
        /// ending the request after the bytes are written.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                string str_leixing = "";
                int index = strFilename.LastIndexOf(".");//strFilename是文件名,发现没有扩展名时返回“-1”。
                string type = "";//存得到的文件类型
                // With no dot, type stays "". "Report.PDF" gives ".pdf" after ToLower and so
                // "application/pdf".
                if (index >= 0)
                {
                    str_leixing = strFilename.Substring(index).ToLower();
                    switch (str_leixing)
                    {
                        case ".doc": type = "application/msword"; break;
                        case ".docx": type = "application/msword"; break;
                        case ".xls": type = "application/ms-excel"; break;
                        case ".xlsx": type = "application/ms-excel"; break;
                        case ".ppt": type = "application/vnd.ms-powerpoint"; break;
                        case ".pptx": type = "application/vnd.ms-powerpoint"; break;
                        case ".pdf": type = "application/pdf"; break;
                        case ".jpg": type = "image/jpeg"; break;
                        case ".gif": type = "image/gif"; break;
                        case ".png": type = "image/png"; break;
                        default: type = "application/octet-stream"; break;
                    }
                }
                // The path is checked before the file is opened.
                if (!inattachmentdir(strPath + strFilename))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                using (System.IO.FileStream istrm = new System.IO.FileStream(strPath + strFilename, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;//设置是否对页面HTML进行缓存
                    Response.Charset = "GB2312";//设置输出流的HTTP代码页的字符集
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));//设置头信息,Content-Disposition:客户端保存或打开形式　 使用 HttpUtility.UrlEncode()方法防止中文文件名可能变成乱码
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流编码
                    Response.ContentType = type;//设置不同的文件类型对应的对应的ContentType
                    // Reads the whole file into one array whose size is the file length cast to
                    // int.
                    Byte[] vb = new Byte[istrm.Length];
                    istrm.Read(vb, 0, (int)istrm.Length);//将文件字节流读取到数据组中
                    Response.BinaryWrite(vb);
                    Response.Flush();
                    // Ending the response keeps the page's own HTML from being appended to the
                    // file bytes.
                    Response.End();
                    istrm.Close();
                    istrm.Dispose();
                }
            }
            catch (Exception err)
            {
                // Any exception during the type lookup, the check or the streaming shows the same
                // alert.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }

        }
        //判断文件是否位于附件目录内
        private bool inattachmentdir(string strFullName)
        {
            try
            {
                // GetFullPath resolves ".." segments, and the base keeps its trailing separator. A
                // name that climbs out fails the prefix test, and so does a sibling folder such as
                // "attachment2".
                string strBase = Path.GetFullPath(lspub.filemappath() + "sy\\attachment\\");
                return Path.GetFullPath(strFullName).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Paths that GetFullPath cannot resolve count as outside, so callers refuse them.
                return false;
            }
        }
        //获取附件信息,并显示
        private void show_syatt()
        {
            // Queries the attachment string separately from the plan, so it can refresh the grid
            // alone after an upload or delete.
            dsinfo = sy_planbbsBLL.selectSyatt(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no rows the grid is left as it was.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // A blank string binds null, which empties the grid.
                if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("filename");
                    string[] str_fjs = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < str_fjs.Length; i++)
                    {
                        // Empty pieces are skipped, so "a.doc||b.pdf" gives two rows.
                        if (str_fjs[i].Trim() != "")
                        {
                            DataRow dr = dt.NewRow();//创建行
                            dr[0] = str_fjs[i];//赋值
                            dt.Rows.Add(dr);//添加到末尾
                        }
                    }
                    GridView1.DataSource = dt;
                    GridView1.DataBind();
                }
                else
                {
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }
            }
        }
        protected void btUpload_Click(object sender, EventArgs e)
        {
            // The timestamp prefix is formatted with mg.cu(); the folder name uses "yyyyMM" of the
            // current time.
            string strTime = DateTime.Now.ToString("yyyyMMddHHmmss",mg.cu()) + "_";
            lspub.uploadfile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), strTime);

            // 保存附件
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                LinkButton lbtn = (LinkButton)GridView1.Rows[i].FindControl("filename");
                strFileIsSelected += lbtn.Text + "|";
            }
            // The new name goes after the existing ones with no trailing separator: "a.doc|" plus
            // the new name.
            strFileIsSelected += strTime + FileUpload1.FileName;
            trinfo = sy_planbbsBLL.updatestate_syatt(lbId.Text, strFileIsSelected.Trim());
            // 错误处理
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                show_syatt();
            }
        }
    }
    
}
