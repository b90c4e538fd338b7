/*
 * Shows a plan record read-only, chosen by the "id" query value, with its attachments as a
 * clickable list and the notes tied to it. show loads the plan through sy_planbbsBLL, then the
 * notes through sy_suibiBLL with the fixed type "jtbk". bt_suibi_Click inserts a note with the
 * same "jtbk", using the values show put into the labels, and then calls show again so the new
 * note appears. Downloads rebuild the path on disk from the file name and pass it through
 * inattachmentdir before streaming.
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

namespace Web.sy.show
{
    public partial class planbbsdetailsview : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the plan first and is then overwritten with the notes query.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        //建立业务逻辑块
        SY.BLL.SY_Planbbs sy_planbbsBLL = new SY.BLL.SY_Planbbs();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                mg = (GARTATRO.Model.mg)Session["mg"];
                show();
            }
        }
        //显示数据
        private void show()
        {
            // Re-reads the session because bt_suibi_Click calls show on a postback, where
            // Page_Load did not set mg.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // IsNullOrWhiteSpace rejects missing, empty and blank ids.
            if (!String.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) && Request.QueryString["id"] != null)
            {
                lbId.Text = Request.QueryString["id"];
                dsinfo = sy_planbbsBLL.selectplanbbs(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbsemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    lbCoursename.Text = dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString();
                    lbGrade.Text = dsinfo.ds.Tables[0].Rows[0]["grade"].ToString();
                    lbTeachername.Text = dsinfo.ds.Tables[0].Rows[0]["mainteachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());

                    // The label is set only when the value is not blank; otherwise it keeps its
                    // previous text.
                    if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim()))
                    {
                        lbzhunbei.Text = "教学准备：" + dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString().Trim();
                    }
                    // Cleared because show runs again after a note is added.
                    BulletedList1.Items.Clear();
                    if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim()))
                    {
                        // Every piece becomes an item, so a doubled or trailing '|' adds a blank
                        // item; BulletedList1_Click ignores such items because they are shorter
                        // than six characters.
                        string[] str_fjs = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < str_fjs.Length; i++)
                        {
                            BulletedList1.Items.Add(str_fjs[i]);
                        }
                    }
                    // Panel1 is shown only while the stored state is "开放".
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "开放")
                    {
                        Panel1.Visible = true;
                    }
                    else
                    {
                        Panel1.Visible = false;
                    }
                    // Notes are matched by this plan's id and the type "jtbk", with "" as the
                    // second argument.
                    dsinfo = sy_suibiBLL.select_sourceid(lbId.Text, "", "jtbk");
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    DataList1.DataSource = dsinfo.ds.Tables[0];
                    DataList1.DataBind();
                }
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError().GetBaseException();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The item text is the stored file name, whose first six characters name its folder.
            string filename = BulletedList1.Items[e.Index].Text.Trim();
            if (filename.Length >= 6)
            {
                string path = lspub.filemappath()+"sy\\attachment\\"+ filename.Substring(0, 6) + "\\";
                downsyatt(path, filename);
            }
        }

        /// <summary>
        /// Sends one attachment as a download. It picks the content type from the extension, checks
        /// the path and ends the request after the bytes are written.
        /// </summary>
        private void downsyatt(string strPath, string strFilename)
        {
            try
            {
                string str_leixing = "";
                int index = strFilename.LastIndexOf(".");//strFilename是文件名,发现没有扩展名时返回“-1”。
                string type = "";//存得到的文件类型
                // With no dot, type stays ""; unknown extensions get "application/octet-stream".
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
                    Byte[] vb = new Byte[istrm.Length];
                    istrm.Read(vb, 0, (int)istrm.Length);//将文件字节流读取到数据组中
                    Response.BinaryWrite(vb);
                    Response.Flush();
                    // Ending the response keeps the page's HTML from being appended to the file
                    // bytes.
                    Response.End();
                    istrm.Close();
                    istrm.Dispose();
                }
            }
            catch (Exception err)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }

        }

        //判断文件是否位于附件目录内
        private bool inattachmentdir(string strFullName)
        {
            try
            {
                // A resolved path must start with the root, including its trailing separator, so
                // ".." climbs and sibling folders fail.
                string strBase = Path.GetFullPath(lspub.filemappath() + "sy\\attachment\\");
                return Path.GetFullPath(strFullName).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Paths that cannot be resolved count as outside the root.
                return false;
            }
        }

        protected void bt_suibi_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The semester, course, grade and title come from labels that show filled; author
            // fields come from the session's mg; "0", "编辑" and "jtbk" are fixed.
            trinfo = sy_suibiBLL.ins_suibi(lbsemester.Text, lbCoursename.Text, lbGrade.Text, "0", mg.mgid, mg.mgname, lbBiaoti.Text, tb_suibi.Text.Trim(), lbId.Text, "编辑","jtbk");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {  
                // The box is cleared and show re-runs, which rebinds DataList1 with the new note.
                tb_suibi.Text = "";
                show();
            }
        }
    }
}
