/*
 * Shows one experiment plan, chosen by the id query value, with its lab schedule and evaluation,
 * and serves the plan's attachments for download. Page_Load calls show on the first request; show
 * fills the labels from sy_planBLL and sy_labplanBLL and lists the attachment names in
 * BulletedList1. Clicking a name runs BulletedList1_Click, which checks the path with
 * IsUnderFolder before streaming the file. Page_Error turns request-validation failures into a
 * short message.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class plandetailsview : System.Web.UI.Page
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();
        mg mg = new mg();
        SY.BLL.SY_Plan sy_planBLL = new SY.BLL.SY_Plan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Redirect ends the response, so show() runs only when a session user exists.
                if (Session["mg"] == null)
                    Response.Redirect("../../default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];

                show();
            }
        }

        private void show()
        {
            // A missing id and an empty id are both rejected. The raw, undecoded id is what goes
            // to both queries.
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {
                string id = Request.QueryString["id"];
                dsinfo = sy_planBLL.selectSemester(id);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                // Only the first plan row fills the labels. With no row the labels stay empty, but
                // the lab query below still runs.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbInfo.Text = "学期：" +dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString()  + " 学科："
                        + dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString() + " 班级："   + dsinfo.ds.Tables[0].Rows[0]["grade"].ToString() + "年级" 
                        + dsinfo.ds.Tables[0].Rows[0]["classname"].ToString() + "班 指导教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["planname"].ToString();
                    lbZhunbei.Text = dsinfo.ds.Tables[0].Rows[0]["syzhunbei"].ToString();
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    //附件数据加载
                    if (dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim() != "")
                    {
                        // Attachments are one '|'-separated string of file names. Each name
                        // becomes a list item, and BulletedList1_Click later uses that text as the
                        // file name under the notice folder.
                        string[] strfjids = dsinfo.ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < strfjids.Length; i++)
                        {
                            this.BulletedList1.Items.Add(strfjids[i]);
                        }
                    }

                }

                //实验信息
                dsinfo = sy_labplanBLL.selectlabplan(id);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // As with the plan, only the first lab row is shown: the date and period number,
                // then the three evaluation fields in order.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbClassid.Text = "本实验安排在" + dsinfo.ds.Tables[0].Rows[0]["labdate"].ToString() 
                        + "第" + dsinfo.ds.Tables[0].Rows[0]["classid"].ToString() + "节";

                    lbPingjia.Text = "准时实验：" + dsinfo.ds.Tables[0].Rows[0]["pingjia_zhu"].ToString() 
                        + "； 准备充分：" + dsinfo.ds.Tables[0].Rows[0]["pingjia_bei"].ToString()
                        + "； 实验后仪器完好：" + dsinfo.ds.Tables[0].Rows[0]["pingjia_hao"].ToString();


                }







            }
        }

        /// <summary>
        /// Only request-validation failures, raised when posted input looks like markup, become a
        /// plain message with a back link and are cleared. Other errors are left to the normal
        /// error handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();

            }
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The file is looked up by its list item text in the notice folder under
            // filemappath(). These are the same names split from syattachment in show().
            string folder = lspub.filemappath() + "notice\\";
            string path = folder + BulletedList1.Items[e.Index].Text;

            try
            {
                // Rejects names that resolve outside the folder, such as ones with ..\ segments,
                // before any file is opened.
                if (!IsUnderFolder(folder, path))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                // 获取文件后缀名
                string fileExtension = "";
                string fileName = BulletedList1.Items[e.Index].Text;
                int i = fileName.LastIndexOf(".");
                string strContentType = "";
                // With no dot in the name, the content type stays empty. Old and new Office
                // extensions share one type each, and any other extension is sent as text/html.
                if (i >= 0)
                {
                    fileExtension = fileName.Substring(i).ToLower();
                    switch (fileExtension)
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
                        // 图片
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
                            strContentType = "text/html";
                            break;
                    }
                }

                // The whole file is read into memory and written at once, and Response.End stops
                // the page so no markup follows the file bytes. A missing file or a read error
                // falls to the catch and shows the failure alert.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";                                             //字符集
                    // The file name is URL-encoded so non-ASCII names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

                    Response.ContentType = strContentType;
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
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

        /// <summary>
        /// GetFullPath resolves relative segments first. The added trailing separator stops a
        /// sibling folder whose name merely starts with the same text, such as notice2, from
        /// passing. The comparison ignores case, and an invalid path throws, which the caller's
        /// catch reports as a failed download.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }


    }
}
