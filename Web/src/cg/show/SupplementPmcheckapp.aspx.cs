/*
 * Loads, edits and saves the acceptance record for one supplementary purchase, identified by the
 * Iouid query value, for staff allowed either of two permission categories. On the first GET,
 * showList finds that record or creates it from the contract's name. It then fills the date,
 * amount, state and attachment controls. lbCheckappid and lbAppiouid keep the record id and Iouid
 * across postbacks, so btAddNotice_Click can save the form and move on to SupplementPay.aspx.
 * Attachments are kept in the cg/pmcheck folder under lspub.filemappath(): they are saved on
 * submit, removed by btDel_Click and streamed back by LinkButton1_Click.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
namespace Web.cg.show
{
    public partial class SupplementPmcheckapp : System.Web.UI.Page
    {
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// dsinfo and trinfo are shared result holders that each handler overwrites. Callers check
        /// strException first and read ds.Tables[0] only when it is null.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission check below runs on every request, postbacks included.
            // Response.Redirect ends the request here, so the Session cast on the next line only
            // runs for a signed-in user.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string mark = "";
            // The category "财务" is checked first and wins if the user has both. It sets mark to
            // "cw", while the fallback category "采购" gives "cg".
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // A lookup that returns rows grants access. An exception string, or no rows in either
            // category, ends the response through Response.End before any control is touched.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                mark = "cw";
            }
            else
            {
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    mark = "cg";
                }
                else
                {
                    Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                    Response.End();
                }
            }
            // The record is loaded only on the first GET, so on postback the values the user typed
            // into the controls are kept and not reset from the database.
            if (!Page.IsPostBack)//当第一次加载页面时 
            {
                if (!string.IsNullOrWhiteSpace(mark))
                {
                    // A missing Iouid parameter sends the user to application.aspx, while a
                    // present but blank one sends them to Supplement.aspx.
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            lbAppiouid.Text = Request.QueryString["Iouid"];
                            showList();
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }

            }
        }
        //提交
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            // Saves the form against the record whose id showList stored in lbCheckappid. That
            // means this handler depends on showList having run on the first load of the page.
            string fileName = "";
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                string oldfilename = FileUpload1.FileName;
                // Server-executable extensions are refused before anything is written to disk.
                if (IsServerScript(oldfilename))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('附件类型不允许上传。')</script>");
                    return;
                }
                publicBLL.Filename(oldfilename);//删除未知字符
                // A 14-digit second-resolution timestamp is put in front of the name, for example
                // "<yyyyMMddHHmmss>_report.pdf". Two uploads of the same name in different seconds
                // therefore do not overwrite each other.
                fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + oldfilename;
                // The folder is created on first use. The same folder is used by btDel_Click,
                // LinkButton1_Click and the delete handler of SupplementSearch.
                string path = lspub.filemappath() + "cg/pmcheck";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string saveFile = path + "\\" + fileName;
                FileUpload1.SaveAs(saveFile);
            }
            else
            {
                // With no new upload, the current attachment name is saved again. After
                // btDel_Click that name is empty, and only this save clears it from the record.
                fileName = LinkButton1.Text;
            }
            string state = ddlState.SelectedValue;
            // An empty date is stored as 1900-01-01. showList turns any stored date whose first
            // four characters are "1900" back into an empty box.
            DateTime checkdate = Convert.ToDateTime("1900-01-01");
            if (!string.IsNullOrWhiteSpace(tbCheckdate.Text))
            {
                try
                {
                    checkdate = Convert.ToDateTime(tbCheckdate.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('验收日期格式不正确。')</script>");
                    return;
                }
            }
            double finalprice = 0;
            if (!string.IsNullOrWhiteSpace(tbFinalprice.Text))
            {
                try
                {
                    finalprice = Convert.ToDouble(tbFinalprice.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('结算金额格式不正确。')</script>");
                    return;
                }
            }
            trinfo = pmcheckBLL.updatepmcheckBL(fileName, state, checkdate, lbCheckappid.Text, lbAppiouid.Text, finalprice);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Redirecting only after a successful update takes the user to the payment step for
            // the same Iouid.
            Response.Redirect("SupplementPay.aspx?Iouid="+lbAppiouid.Text);
        }
        //服务器可执行的文件类型
        private static bool IsServerScript(string name)
        {
            // Trailing dots and spaces are removed before the extension is taken, and it is
            // lower-cased. For example " notes.ASPX. " becomes "notes.ASPX", then ".aspx", which
            // is blocked.
            string ext = Path.GetExtension(name.Trim().TrimEnd('.', ' ')).ToLower();
            string[] blocked = { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".svc", ".cshtml", ".vbhtml", ".config", ".cs", ".vb", ".exe", ".dll", ".bat", ".cmd", ".php", ".jsp", ".shtml", ".shtm", ".stm", ".cer", ".asa", ".cdx", ".rem", ".soap", ".master", ".ps1" };
            // A name with no extension, such as "readme", gives an empty ext and is allowed.
            return ext.Length == 0 ? false : Array.IndexOf(blocked, ext) >= 0;
        }
        //接受路径显示
        void showList()
        {
            // Reads the Iouid again from the query string rather than trusting the label, then
            // finds the acceptance rows for it.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            lbAppiouid.Text = Request.QueryString["Iouid"];
            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // When no acceptance row exists yet, one is inserted. It takes the contract's conname
            // as its name, the current user's id and name, and the marker "补录编辑".
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = contractBLL.selectContract(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Without a contract row for this Iouid there is nothing to create the record
                // from, so loading stops with an alert.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string name = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                    trinfo = pmcheckBLL.insPmcheckapp(lbAppiouid.Text, name, mg.mgid, mg.mgname, "补录编辑");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                    return;
                }
                // The lookup is run again so the code below sees the row just inserted, including
                // its generated id.
                dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);//查询
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Only the first matching row is used. Its id is kept in lbCheckappid for the
                // save, and the detail query uses it.
                lbCheckappid.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                dsinfo = pmcheckBLL.selectPmcheckapp(lbCheckappid.Text);
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                // A missing date, the 1900 placeholder, or a value that will not parse all leave
                // the box empty. Otherwise the date is shown as yyyy-MM-dd.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString()))
                {
                    if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString().Substring(0, 4), "1900"))
                    {
                        tbCheckdate.Text = "";
                    }
                    else
                    {
                        try
                        {
                            tbCheckdate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["checkdate"].ToString()).ToString("yyyy-MM-dd");
                        }
                        catch
                        {
                            tbCheckdate.Text = "";
                        }
                    }
                }
                else
                {
                    tbCheckdate.Text = "";
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    LinkButton1.Text = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString();
                }
                // The delete button is shown only while there is an attachment name to delete.
                if (string.IsNullOrWhiteSpace(LinkButton1.Text))
                {
                    btDel.Visible = false;
                }
                else
                {
                    btDel.Visible = true;
                }
                tbFinalprice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                // The state dropdown is selected by its text. A stored state with no matching item
                // leaves the default selection unchanged.
                ListItem ltstate = ddlState.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["state"].ToString());
                if (ltstate != null)
                {
                    ddlState.SelectedIndex = ddlState.Items.IndexOf(ltstate);
                }
            }
        }
        //按钮
        protected void btDel_Click(object sender, EventArgs e)
        {
            // Removes the file from disk and clears the name only in the page. The record keeps
            // the old name until btAddNotice_Click saves the empty name.
            string path = lspub.filemappath() + "cg/pmcheck\\" + LinkButton1.Text;
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            LinkButton1.Text = "";
            btDel.Visible = false;
        }
        //附件下载
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            // Both separator styles name the same cg/pmcheck folder on Windows, so this path
            // matches the one used on upload.
            string path = lspub.filemappath() + "cg\\pmcheck\\" + LinkButton1.Text;
            try
            {
                string ContentType = "";
                string FileNames = LinkButton1.Text;
                // The text after the last dot picks the MIME type, for example "a.b.PDF" gives
                // ".pdf" and "application/pdf". A name without a dot leaves ContentType empty.
                int SplitIndex = FileNames.LastIndexOf(".");
                string FileType = "";
                if (SplitIndex >= 0)
                {
                    FileType = FileNames.Substring(SplitIndex).ToLower();
                    switch (FileType)
                    {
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
                            ContentType = "application/pdf";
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
                            ContentType = "application/octet-stream";
                            break;
                    }
                }
                using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that non-ASCII characters survive in the
                    // Content-Disposition header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(LinkButton1.Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;
                    // The whole file is read into one buffer sized from its length and written out
                    // in a single call.
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    // Response.End stops the page here, so no page markup is appended after the
                    // file bytes.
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
    }
}
