using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.pm
{
    public partial class PmAtt : System.Web.UI.Page
    {
        private readonly CG.BLL.CGPmDetails PmdetailsBLL = new CG.BLL.CGPmDetails();
        private readonly LsClass LsC = new LsClass();
        private readonly string FileType = "pm";
        private readonly CgClass CgC = new CgClass();
        protected void Page_Load(object sender, EventArgs e)
        {
           
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                lbConid.Text = Request.QueryString["iouid"];
                if (!IsFolderSegment(lbConid.Text)) { Response.Redirect("PmList.aspx"); }
                LbId.Text = Request.QueryString["id"];
                if (string.IsNullOrWhiteSpace(LbId.Text)) { Response.Redirect("PmList.aspx"); }
                LbTitle.Text = Server.HtmlDecode(Request.QueryString["title"]);
                lbConname.Text = Server.HtmlDecode(Request.QueryString["conname"]);

                var viewFiles = new List<string>();
                string fileName = CgC.UploadFile(FileUpload2, lbConid.Text, FileType);
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    var files = fileName.Split('|');
                    viewFiles =new List<string>( files.Select(s => s.Trim()));
                }
                ViewState["Files"] = viewFiles;
                BindRepeater();
            }
        }
        /// <summary>
        /// 保存附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            string fileName = CgC.UploadFile(FileUpload2, lbConid.Text, FileType);
            var viewFiles = (List<string>) ViewState["Files"];
            viewFiles.Add(fileName);
            ViewState["Files"] = viewFiles;
            BindRepeater();
        }
        private static bool IsFolderSegment(string name)
        {
            if (string.IsNullOrEmpty(name)) return true;
            return name.Trim(' ', '.').Length > 0 && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }
        private void BindRepeater()
        {
            var viewFiles = (List<string>)ViewState["Files"];
            RPTAttachments.DataSource = viewFiles;
            RPTAttachments.DataBind();
        }
        /// <summary>
        /// 提交附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAttAddClick(object sender, EventArgs e)
        {
            var attachment = new System.Text.StringBuilder();
            var viewFiles = (List<string>) ViewState["Files"];
            if (viewFiles.Count > 0)
            {
                for (int i = 0; i < viewFiles.Count - 1; i++)
                {
                    attachment.Append(viewFiles[i] + '|');
                }
                attachment.Append(viewFiles[viewFiles.Count - 1]);
            }
            PmdetailsBLL.Up(LbId.Text, attachment.ToString().Trim());
            Response.Redirect("Pm.aspx?iouid=" + lbConid.Text);
        }
        /// <summary>
        /// 明细附件下载与删除
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void RPTAttachments_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                string FileName = ((System.Web.UI.WebControls.LinkButton)e.Item.FindControl("LbTAtt")).Text;
                LsC.DelFile(CgC.GetCgPath(lbConid.Text), FileName);
                //从ViewState中删除
                var viewFiles = (List<string>) ViewState["Files"];
                viewFiles.RemoveAll(f => f == FileName);
                ViewState["Files"] = viewFiles;
                //再次Bind
                BindRepeater();
            }
            else
            {
                System.Web.UI.WebControls.LinkButton fileLinkButton = (System.Web.UI.WebControls.LinkButton)e.Item.FindControl("LbTAtt");
                if (fileLinkButton != null)
                    LsC.DownFile(CgC.GetCgPath(lbConid.Text), fileLinkButton.Text, Page);
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            Response.Redirect("Pm.aspx?iouid=" + lbConid.Text.Trim());
        }
    }
}
