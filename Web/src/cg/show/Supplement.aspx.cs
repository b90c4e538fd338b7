/*
 * Creates a supplementary procurement application for users with "采购" permission. Files are
 * uploaded one at a time into the cg/application folder under a timestamp prefix and listed,
 * checked, in cblFileList. On submit the checked names are joined with "|" and the unchecked files
 * are deleted from disk. The application is then inserted, its record updated with "补录编辑" and the
 * browser sent to SupplementAppList.aspx with the new id.
 */
using System;
using Web.UI;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.cg.show
{
    public partial class Supplement : System.Web.UI.Page
    {
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        private lspublic lspub = new lspublic();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Collects the checked file names during btAddList_Click. As a page field it starts empty
        /// on every request.
        /// </summary>
        private string strFileIsSelected = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Both a lookup error and an empty permission table end the response with an alert
            // that sends the user back to application.aspx.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        protected void btUpload_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }
            string fileName = FileUpload1.FileName;
            // The extension is taken after trimming trailing dots and spaces, so "a.aspx. " yields
            // ".aspx". Names containing ':' or ending in a listed extension are refused before
            // anything is saved.
            string fileExt = System.IO.Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant();
            string[] blockedExts = { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".cdx", ".cer", ".config", ".cs", ".vb", ".cshtml", ".vbhtml", ".svc", ".soap", ".rem", ".master", ".skin", ".shtml", ".stm", ".dll", ".exe", ".bat", ".cmd", ".php", ".jsp" };
            if (fileName.IndexOf(':') >= 0 || Array.IndexOf(blockedExts, fileExt) >= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('不允许上传该类型的文件。');</script>");
                return;
            }
            publicBLL.Filename(fileName);//防止文件名称重复
            // The yyyyMMddHHmmss prefix is part of the stored name, and that same prefixed name
            // becomes the checkbox text and value.
            fileName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileName;
            string serverPath = lspub.filemappath() + "cg/application";
            if (!System.IO.Directory.Exists(serverPath))
            {
                System.IO.Directory.CreateDirectory(serverPath);
            }

            string serfileName = serverPath + "\\" + fileName;
            FileUpload1.SaveAs(serfileName);
            // The new entry is added already checked, so it is kept on submit unless the user
            // unchecks it.
            cblFileList.Items.Add(fileName);
            cblFileList.Items.FindByValue(fileName).Selected = true;
            lbFileNameList.Visible = true;
        }

        /// <summary>
        /// Only request validation failures are handled: the page writes a back link and clears the
        /// error, so the default error page is not shown. Every other error passes through
        /// untouched.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void btAddList_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //从选中的文件中取出文件名
            String serverPath = lspub.filemappath() + "cg/application";
            // This runs before the title check, so unchecked files are deleted from disk even when
            // the submit is then refused for an empty title.
            if (cblFileList.Items.Count > 0 && System.IO.Directory.Exists(serverPath))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        strFileIsSelected = strFileIsSelected + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        System.IO.File.Delete(serverPath + "\\" + cblFileList.Items[i].Text);
                    }
                }
                // Drops the trailing separator, so "a.pdf|b.doc|" becomes "a.pdf|b.doc".
                strFileIsSelected = strFileIsSelected.TrimEnd(new Char[] { '|' });
            }
            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                // The user's id, name and department come from the session object. On success,
                // trinfo.strTable carries the new application's id.
                trinfo = applicationBLL.insapplication(mg.mgid, mg.mgname, mg.mgdep, tbTitle.Text.Trim(), strFileIsSelected.Trim());
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(trinfo.strTable))
                {
                    string strIouid = trinfo.strTable;
                    //添加记录成功
                    trinfo = applicationBLL.UpdateApplicationIouid(strIouid, "补录编辑");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    Response.Redirect("SupplementAppList.aspx?Iouid=" + strIouid);
                }
                else 
                {
                // An insert that raised no exception but returned no id is reported as a failed
                // submit.
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                
                }
               
          }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写采购事由')</script>");
                return;
            }
        }

        /// <summary>
        /// Opens the search page for existing supplementary applications.
        /// </summary>
        protected void linklistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementSearch.aspx");
        }
        
    }
}
