/*
 * Manages database backup files in a "database" folder next to the site root: it lists the files
 * as radio buttons, creates a new backup on request and deletes the selected file. Creating and
 * deleting need a session Mg whose rank is exactly "超级管理员" (super administrator); without a
 * session the user is redirected to Default.aspx. The backup and delete work is done by the system
 * business layer, and the list is refreshed after each change.
 */
using System;
using System.IO;
using System.Web;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.admin
{
    public partial class LDataBack : System.Web.UI.Page
    {
        readonly LSSystem systemBLL = new LSSystem();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //初始化备份路径
                if (!Directory.Exists(DataBasePath()))
                {
                    Directory.CreateDirectory(DataBasePath());
                }
                ViewBackList2();
            }
        }

        //显示备份列表
        void ViewBackList2()
        {
            // Cleared before rebinding; when reading the folder fails, the list stays empty and
            // only an alert is shown.
            RadioButtonList2.Items.Clear();
            FileSetInfo fileinfo = new FileSetInfo();
            try
            {
                DirectoryInfo dir = new DirectoryInfo(DataBasePath());
                fileinfo.ImgFiles = dir.GetFiles();
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('读取备份目录异常。')</script>");
                return;
            }
            RadioButtonList2.DataSource = fileinfo.ImgFiles;
            RadioButtonList2.DataBind();
            if (fileinfo.ImgFiles.Length > 0)
            {
                delbackupfile2.Visible = true;
            }
            else
            {
                delbackupfile2.Visible = false;
            }
        }

        //定义备份地址
        public string DataBasePath()
        {
            // MapPath("~/") ends with a separator, so the last character is cut before taking the
            // parent folder: "C:\s\web\" becomes "C:\s\web", then "C:\s", then "C:\s\database".
            string strPath = HttpContext.Current.Server.MapPath("~/").Substring(0, HttpContext.Current.Server.MapPath("~/").Length - 1);
            return strPath.Substring(0, strPath.LastIndexOf(Path.DirectorySeparatorChar)) + "\\database";
        }
        
        //手工备份
        protected void BtBackTempClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            // DataBack receives the folder with a trailing backslash and returns the new file's
            // name; success is judged only by whether that file exists afterwards.
            string Pathstr = systemBLL.DataBack(DataBasePath() + "\\");
            string strPath = DataBasePath() + "\\" + Pathstr;
            if (File.Exists(strPath))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('备份成功。')</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('备份失败。')</script>");
            }
            ViewBackList2();
        }

       protected void DelBackupFile2Click(object sender, EventArgs e)
       {
           // The selected radio button's text is the file name to delete.
           DelFile(DataBasePath(),RadioButtonList2.Text.Trim());
       }
       void DelFile(string strPath, string strFileName)
       {
           if (Session["mg"] == null)
           {
               Response.Redirect("Default.aspx");
           }
           else
           {
               mg = (Mg)Session["mg"];
           }
           if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
           {
               ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
               return;
           }
           if (!string.IsNullOrWhiteSpace(strPath) && !string.IsNullOrWhiteSpace(strFileName))
           {
               // Any return value other than "OK" counts as failure, and the list is refreshed
               // only after a successful delete.
               string strReturn = systemBLL.DataBackFileDel(strPath, strFileName);
               if (strReturn != "OK")
               {
                   Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常5，请联系管理员处理。')</script>");
               }
               else
               {
                   ViewBackList2();
               }
           }
           else
           {
               Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请检查备份路径是否正确及备份文件是否选中。')</script>");
           }
       }
    }
}
