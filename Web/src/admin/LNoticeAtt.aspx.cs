/*
 * Edits the attachment list of one notice, identified by the id query value. The list is read once
 * from the business layer as a '|'-separated string and kept in ViewState as a List of file names.
 * Each upload or delete updates that list and rebinds the repeater. Uploads and deletes change
 * files in the notice folder at once, but the joined list is written back only when the save
 * button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.admin
{
    public partial class LNoticeAtt : Page
    {
        private readonly LSNotice NoticeBLL = new LSNotice();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                LbId.Text = Request.QueryString["id"];
                if (string.IsNullOrWhiteSpace(LbId.Text))
                {
                    Response.Redirect("LNotice.aspx");
                }

                // Decoding before encoding keeps an already encoded title from being encoded
                // twice, e.g. "a&amp;b" decodes to "a&b" and encodes back to "a&amp;b".
                LbTitle.Text = Server.HtmlEncode(Server.HtmlDecode(Request.QueryString["title"]));
                List<string> files = new List<string>();
                string str = NoticeBLL.GetAttachment(LbId.Text);
                if (!string.IsNullOrWhiteSpace(str))
                {
                    // Each entry is trimmed, so "a.doc | b.pdf" yields "a.doc" and "b.pdf".
                    files = new List<string>(str.Split('|').Select(s => s.Trim()));
                }
                ViewState["Files"] = files;
                BindRepeater();
            }
            // 只允许发布人或超级管理员修改附件
            Mg mg = (Mg)Session["mg"];
            DataSetInfo dsinfo = NoticeBLL.SelectNotice(LbId.Text);
            // This check runs on every request, postbacks included. It blocks the page only when
            // the lookup succeeded and found the notice, the user is not a super administrator,
            // and the notice's managerid differs from the user's id.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0 && !mg.MgRank.Equals("超级管理员") && !dsinfo.Ds.Tables[0].Rows[0]["managerid"].ToString().Equals(mg.MgId))
            {
                Response.Write("<script language=javascript>alert('您没有修改权限。');window.location.href='LNotice.aspx'</script>");
                Response.End();
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // 上传附件，上传成功返回新的文件名;返回空上传出错。
            string str = LsC.UploadFile(FileUpload2, "notice");

            List<string> files = ViewState["Files"] as List<string>;
            files.Add(str);
            ViewState["Files"] = files;
            BindRepeater();
        }

        private void BindRepeater()
        {
            List<string> files = ViewState["Files"] as List<string>;
            RPTAttachments.DataSource = files;
            RPTAttachments.DataBind();
        }

        protected void BtAttAddClick(object sender, EventArgs e)
        {
            StringBuilder strAtt = new StringBuilder();
            List<string> files = ViewState["Files"] as List<string>;
            // 添加分隔符|
            if (files.Count>0)
            {
                // Joins the names with '|' and adds no trailing separator, e.g. [a.doc, b.pdf]
                // gives "a.doc|b.pdf"; an empty list saves an empty string.
                for (int i = 0; i <files.Count-1; i++)
                {
                    strAtt.Append(files[i]+"|");
                }
                strAtt.Append(files[files.Count-1]);
            }
            NoticeBLL.Up(LbId.Text, strAtt.ToString().Trim());
            Response.Redirect("LNotice.aspx");
        }

        protected void RPTAttachments_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // 删除附件
            if (e.CommandName == "Delete")
            {
                // 获取附件名
                string fileName = ((LinkButton)e.Item.FindControl("LbTAtt")).Text;
                LsC.DelFile("notice", fileName);
                List<string> files = ViewState["Files"] as List<string>;
                // RemoveAll drops every entry with this name, duplicates included; the stored
                // string changes only once the save button is clicked.
                files.RemoveAll(f=>f==fileName);
                ViewState["Files"] = files;
                BindRepeater();
            }
            else
            {
                //点击下载附件
                LinkButton clickFile = (LinkButton)e.Item.FindControl("LbTAtt");
                if (clickFile != null) LsC.DownFile("notice\\", clickFile.Text, Page);
            }
        }
    }
}
