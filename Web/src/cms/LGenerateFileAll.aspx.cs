/*
 * Lets a CMS administrator regenerate the site's static pages: the index page, the content pages
 * and the channel pages, one kind at a time or all together. Each button first clears the three
 * status labels with Rest and then runs the chosen generators. Each generator writes its own label
 * from the results of CMSClass.
 */
using System;
using System.Data;
using CMS.BLL;
using GARTATRO.Model;

namespace Web.cms
{
    public partial class LGenerateFileAll : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly CMSClass CMSClass = new CMSClass();
        private readonly CMSContent CMSContentBLL = new CMSContent();
        private readonly CMSChannel CMSChannelBLL = new CMSChannel();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
            if (Page.IsPostBack) return;
        }

        protected void BtGenerateFileIndexClick(object sender, EventArgs e)
        {
            Rest();
            GenerateFileIndex();
        }

        protected void BtGenerateFileContentClick(object sender, EventArgs e)
        {
            Rest();
            GenerateFileContent();
        }

        protected void BtGenerateFileChannelClick(object sender, EventArgs e)
        {
            Rest();
            GenerateFileChannel();
        }

        /// <summary>
        /// Runs all three generators in order; a failure in one does not stop the others.
        /// </summary>
        protected void BtGenerateFileAllClick(object sender, EventArgs e)
        {
            Rest();
            GenerateFileIndex();
            GenerateFileContent();
            GenerateFileChannel();
        }

        private void GenerateFileIndex()
        {
            if (string.Equals(CMSClass.GenerateFileIndex(), "OK"))
            {
                LbStateIndex.Text = "首页生成成功";
            }
            else
            {
                LbStateIndex.Text = "首页生成失败";
            }
        }

        /// <summary>
        /// Generates content pages one id at a time and stops at the first result other than OK.
        /// The label shows success only when the last result was OK, so a load error or an empty
        /// table, which leave str empty, also shows failure.
        /// </summary>
        private void GenerateFileContent()
        {
            string str = string.Empty;
            dsinfo = CMSContentBLL.Select();
            if (dsinfo.StrException == null)
            {
                DataTable dtContent = dsinfo.Ds.Tables[0];
                for (int i = 0; i < dtContent.Rows.Count; i++)
                {
                    str = CMSClass.GenerateFileContent(dtContent.Rows[i]["id"].ToString());
                    if (string.Equals(str, "OK")) continue;
                    break;
                }
            }

            LbStateContent.Text = string.Equals(str, "OK") ? "内容页生成成功" : "内容页生成失败";
        }

        /// <summary>
        /// Applies the same stop-at-first-failure rule to channels, skipping the channel coded
        /// index. If that is the only channel, str stays empty and failure is shown.
        /// </summary>
        private void GenerateFileChannel()
        {
            string str = string.Empty;
            dsinfo = CMSChannelBLL.SelectChannel();
            if (dsinfo.StrException == null)
            {
                DataTable dtChannel = dsinfo.Ds.Tables[0];
                for (int i = 0; i < dtChannel.Rows.Count; i++)
                {
                    if (string.Equals(dtChannel.Rows[i]["channelcode"].ToString(), "index")) continue;
                    str = CMSClass.GenerateFileChannel(dtChannel.Rows[i]["channelcode"].ToString());
                    if (string.Equals(str, "OK")) continue;
                    break;
                }
            }

            LbStateChannel.Text = string.Equals(str, "OK") ? "栏目生成成功" : "栏目生成失败";
        }

        private void Rest()
        {
            LbStateChannel.Text = "";
            LbStateContent.Text = "";
            LbStateIndex.Text = "";
        }
    }
}
