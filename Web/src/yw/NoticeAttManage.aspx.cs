/*
 * Edits the attachment list of one notice, identified by the "id" query value, and writes it back
 * as a single '|'-separated string. On first load the stored string is split into a list kept in
 * ViewState["Files"]. Upload, delete and the repeater all work on that list between postbacks, and
 * BindRepeater redraws it after each change. Nothing reaches the notice record until the save
 * handler joins the list and calls NoticeBLL.Up. The owner check runs on every request, postbacks
 * included, so a user who is neither the publisher nor a super administrator is stopped before any
 * button handler runs.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class NoticeAttManage : Page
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
                // twice: "&amp;" decodes to "&" and encodes back to "&amp;", not "&amp;amp;".
                LbTitle.Text = Server.HtmlEncode(Server.HtmlDecode(Request.QueryString["title"]));
                var strlist = new List<string>();
                var attach = NoticeBLL.GetAttachment(LbId.Text);
                if (!string.IsNullOrWhiteSpace(attach))
                {
                    // Each piece is trimmed, so "a.doc | b.pdf" becomes ["a.doc", "b.pdf"]; with
                    // no stored attachments the list stays empty rather than null.
                    strlist = new List<string>(attach.Split('|').Select(s => s.Trim()));
                }
                ViewState["Files"] = strlist;
                BindRepeater();
            }
            // 只允许发布人或超级管理员修改附件
            var mg = (Mg)Session["mg"];
            var dsinfo = NoticeBLL.SelectNotice(LbId.Text);
            // The block runs only when the notice query succeeded and returned a row; then the
            // first row's managerid must equal the session manager's MgId unless the rank is the
            // super administrator one, otherwise the page alerts, redirects by script and ends the
            // response.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0 && !mg.MgRank.Equals("超级管理员") && !dsinfo.Ds.Tables[0].Rows[0]["managerid"].ToString().Equals(mg.MgId))
            {
                Response.Write("<script language=javascript>alert('您没有修改权限。');window.location.href='NoticeManage.aspx'</script>");
                Response.End();
            }
        }

        protected void BtUploadClick(object sender, EventArgs e)
        {
            var file = LsC.UploadFile(FileUpload2, "notice");
            var list = ViewState["Files"] as List<string>;
            list.Add(file);
            ViewState["Files"] = list;
            BindRepeater();
        }

        private void BindRepeater()
        {
            var list = ViewState["Files"] as List<string>;
            RPTAttachments.DataSource = list;
            RPTAttachments.DataBind();
        }

        protected void BtAttAddClick(object sender, EventArgs e)
        {
            var stb = new StringBuilder();
            var list = ViewState["Files"] as List<string>;
            if (list.Count > 0)
            {
                // Joins the list with '|' and no trailing separator: ["a.doc", "b.pdf"] gives
                // "a.doc|b.pdf". An empty list saves an empty string, which clears the notice's
                // attachments.
                for (var i = 0; i < list.Count - 1; i++)
                {
                    stb.Append(list[i] + "|");
                }
                stb.Append(list[list.Count - 1]);
            }
            NoticeBLL.Up(LbId.Text, stb.ToString().Trim());
            Response.Redirect("NoticeManage.aspx");
        }

        protected void RPTAttachments_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                var tAttach = (LinkButton)e.Item.FindControl("LbTAtt");
                var fileName = tAttach.Text;

                LsC.DelFile("notice", fileName);

                var list = ViewState["Files"] as List<string>;

                // The file is deleted from storage first; RemoveAll then drops every entry with
                // that name, so duplicate uploads of one name vanish together.
                list.RemoveAll(f => f == fileName);
                ViewState["Files"] = list;

                BindRepeater();
            }
            else
            {
                var thyperlink = (LinkButton)e.Item.FindControl("LbTAtt");
                if (thyperlink != null)
                {
                    LsC.DownFile("notice\\", thyperlink.Text, Page);
                }
            }
        }
    }
}
