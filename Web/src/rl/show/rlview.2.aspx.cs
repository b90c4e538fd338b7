/*
 * Shows the signed-in user's personnel record read-only. On the first request it loads the record
 * keyed by the user id and copies its A columns into labels of matching names. It then builds
 * thumbnail and attachment links and fills the assessment, work-history, other-info and contract
 * views keyed by the A1 value. Every request requires Session["mg"]; without it the browser is
 * redirected to /default.aspx. Before any of this, the staff query's strstaffnum is compared with
 * a fixed string; on mismatch the session is cleared and the parent frame is sent to
 * /share/quit.htm. Contract rows can be downloaded as PDF, and four link buttons open the editing
 * pages.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using RL.BLL;

namespace Web.rl.show
{
    public partial class rlview : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by Page_Load and the four view methods. Each call replaces it, which is why the
        /// main record is fully read before those methods run.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        RL_List rl_listBLL = new RL_List();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        RL_Assess rl_assessBLL = new RL_Assess();
        RL_Workexperience RL_WorkexperienceBLL = new RL_Workexperience();
        RL_Otherinfo rl_otherinfoBLL = new RL_Otherinfo();
        RL_Contract contractBLL = new RL_Contract();
        /// <summary>
        /// lspub.filemappath() is the base path for every image and contract file this page links
        /// to or reads.
        /// </summary>
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // This check runs on every request, postbacks included, so a contract download also
            // needs a live session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The staff lookup uses the session user id. If it reports an error, only the
                // alert is shown and nothing else on the page is filled.
                GARTATRO.Model.datasetinfo aa = staffBLL.selectstaff_zhengjian(mg.mgid);
                if (aa.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + aa.strException + "')</script>");
                }
                else
                {
                    // If strstaffnum does not equal this fixed string, all session data is removed
                    // and a startup script redirects the parent frame to /share/quit.htm.
                    if (aa.strstaffnum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                    {
                        Session.RemoveAll();
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                    }
                    // The labels and grids are filled only on the first request. Later postbacks,
                    // such as a contract download, rely on view state for what is already shown.
                    if (!Page.IsPostBack)
                    {
                        // The main record is looked up by the user id. Only the first row is used.
                        // With no rows, every label stays empty and the four detail views are
                        // never bound.
                        dsinfo = rl_listBLL.selectListA1(mg.mgid);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        }
                        else
                        {
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                // Each column is copied to the control with the same name. A17 is
                                // not read. Columns A20, A25, A35, A47, A52 and A54 go to controls
                                // with a _t suffix, and the same numbers have picture columns
                                // handled further down.
                                A1.Text = dsinfo.ds.Tables[0].Rows[0]["A1"].ToString();
                                A2.Text = dsinfo.ds.Tables[0].Rows[0]["A2"].ToString();
                                A3.Text = dsinfo.ds.Tables[0].Rows[0]["A3"].ToString();
                                A4.Text = dsinfo.ds.Tables[0].Rows[0]["A4"].ToString();
                                A5.Text = dsinfo.ds.Tables[0].Rows[0]["A5"].ToString();
                                A6.Text = dsinfo.ds.Tables[0].Rows[0]["A6"].ToString();
                                A7.Text = dsinfo.ds.Tables[0].Rows[0]["A7"].ToString();
                                A8.Text = dsinfo.ds.Tables[0].Rows[0]["A8"].ToString();
                                A9.Text = dsinfo.ds.Tables[0].Rows[0]["A9"].ToString();
                                A10.Text = dsinfo.ds.Tables[0].Rows[0]["A10"].ToString();
                                A11.Text = dsinfo.ds.Tables[0].Rows[0]["A11"].ToString();
                                A12.Text = dsinfo.ds.Tables[0].Rows[0]["A12"].ToString();
                                A13.Text = dsinfo.ds.Tables[0].Rows[0]["A13"].ToString();
                                A14.Text = dsinfo.ds.Tables[0].Rows[0]["A14"].ToString();
                                A15.Text = dsinfo.ds.Tables[0].Rows[0]["A15"].ToString();
                                A16.Text = dsinfo.ds.Tables[0].Rows[0]["A16"].ToString();
                                A18.Text = dsinfo.ds.Tables[0].Rows[0]["A18"].ToString();
                                A19.Text = dsinfo.ds.Tables[0].Rows[0]["A19"].ToString();
                                A20_t.Text = dsinfo.ds.Tables[0].Rows[0]["A20"].ToString();
                                A21.Text = dsinfo.ds.Tables[0].Rows[0]["A21"].ToString();
                                A22.Text = dsinfo.ds.Tables[0].Rows[0]["A22"].ToString();
                                A23.Text = dsinfo.ds.Tables[0].Rows[0]["A23"].ToString();
                                A24.Text = dsinfo.ds.Tables[0].Rows[0]["A24"].ToString();
                                A25_t.Text = dsinfo.ds.Tables[0].Rows[0]["A25"].ToString();
                                A26.Text = dsinfo.ds.Tables[0].Rows[0]["A26"].ToString();
                                A27.Text = dsinfo.ds.Tables[0].Rows[0]["A27"].ToString();
                                A28.Text = dsinfo.ds.Tables[0].Rows[0]["A28"].ToString();
                                A29.Text = dsinfo.ds.Tables[0].Rows[0]["A29"].ToString();
                                A30.Text = dsinfo.ds.Tables[0].Rows[0]["A30"].ToString();
                                A31.Text = dsinfo.ds.Tables[0].Rows[0]["A31"].ToString();
                                A32.Text = dsinfo.ds.Tables[0].Rows[0]["A32"].ToString();
                                A33.Text = dsinfo.ds.Tables[0].Rows[0]["A33"].ToString();
                                A34.Text = dsinfo.ds.Tables[0].Rows[0]["A34"].ToString();
                                A35_t.Text = dsinfo.ds.Tables[0].Rows[0]["A35"].ToString();
                                A36.Text = dsinfo.ds.Tables[0].Rows[0]["A36"].ToString();
                                A37.Text = dsinfo.ds.Tables[0].Rows[0]["A37"].ToString();
                                A38.Text = dsinfo.ds.Tables[0].Rows[0]["A38"].ToString();
                                A39.Text = dsinfo.ds.Tables[0].Rows[0]["A39"].ToString();
                                A40.Text = dsinfo.ds.Tables[0].Rows[0]["A40"].ToString();
                                A41.Text = dsinfo.ds.Tables[0].Rows[0]["A41"].ToString();
                                A42.Text = dsinfo.ds.Tables[0].Rows[0]["A42"].ToString();
                                A43.Text = dsinfo.ds.Tables[0].Rows[0]["A43"].ToString();
                                A44.Text = dsinfo.ds.Tables[0].Rows[0]["A44"].ToString();
                                A45.Text = dsinfo.ds.Tables[0].Rows[0]["A45"].ToString();
                                A46.Text = dsinfo.ds.Tables[0].Rows[0]["A46"].ToString();
                                A47_t.Text = dsinfo.ds.Tables[0].Rows[0]["A47"].ToString();
                                A48.Text = dsinfo.ds.Tables[0].Rows[0]["A48"].ToString();
                                A49.Text = dsinfo.ds.Tables[0].Rows[0]["A49"].ToString();
                                A50.Text = dsinfo.ds.Tables[0].Rows[0]["A50"].ToString();
                                A51.Text = dsinfo.ds.Tables[0].Rows[0]["A51"].ToString();
                                A52_t.Text = dsinfo.ds.Tables[0].Rows[0]["A52"].ToString();
                                A53.Text = dsinfo.ds.Tables[0].Rows[0]["A53"].ToString();
                                A54_t.Text = dsinfo.ds.Tables[0].Rows[0]["A54"].ToString();
                                A55.Text = dsinfo.ds.Tables[0].Rows[0]["A55"].ToString();
                                A56.Text = dsinfo.ds.Tables[0].Rows[0]["A56"].ToString();
                                A57.Text = dsinfo.ds.Tables[0].Rows[0]["A57"].ToString();

                                //带超链接的控件
                                string strimg = dsinfo.ds.Tables[0].Rows[0]["pic"].ToString().Trim();
                                // For a non-blank pic value, the thumbnail comes from the
                                // rl\pic\s\ folder and the hyperlink opens the rl\pic\l\ copy. For
                                // example, with "x.jpg", img loads /share/img.aspx?imgurl=
                                // followed by the URL-encoded filemappath()+"rl\pic\s\x.jpg". A
                                // blank value clears both the thumbnail and the link.
                                if (!string.IsNullOrWhiteSpace(strimg))
                                {
                                    img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pic\\s\\" + strimg);
                                    hlimg.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pic\\l\\" + strimg);
                                }
                                else
                                {
                                    img.ImageUrl = "";
                                    hlimg.NavigateUrl = "";
                                }
                                // Each attachment column follows the same pattern: a non-blank
                                // file name links to the large image under rl\<column name>\l\ and
                                // gets a caption. A blank name only empties the link text and
                                // leaves NavigateUrl as it was.
                                string stra3a = dsinfo.ds.Tables[0].Rows[0]["pica3a"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra3a))
                                {
                                    hla3a.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica3a\\l\\" + stra3a);
                                    // The two captions mark the front and back images of the
                                    // document. The other attachment links all use the same
                                    // generic caption.
                                    hla3a.Text = "人像面图片";
                                }
                                else
                                {
                                    hla3a.Text = "";
                                }
                                string stra3b = dsinfo.ds.Tables[0].Rows[0]["pica3b"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra3b))
                                {
                                    hla3b.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica3b\\l\\" + stra3b);
                                    hla3b.Text = "国徽面图片";
                                }
                                else
                                {
                                    hla3b.Text = "";
                                }
                                string stra20 = dsinfo.ds.Tables[0].Rows[0]["pica20"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra20))
                                {
                                    hla20.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica20\\l\\" + stra20);
                                    hla20.Text = "图片";
                                }
                                else
                                {
                                    hla20.Text = "";
                                }
                                string stra25 = dsinfo.ds.Tables[0].Rows[0]["pica25"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra25))
                                {
                                    hla25.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica25\\l\\" + stra25);
                                    hla25.Text = "图片";
                                }
                                else
                                {
                                    hla25.Text = "";
                                }
                                string stra35 = dsinfo.ds.Tables[0].Rows[0]["pica35"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra35))
                                {
                                    hla35.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica35\\l\\" + stra35);
                                    hla35.Text = "图片";
                                }
                                else
                                {
                                    hla35.Text = "";
                                }
                                string stra47 = dsinfo.ds.Tables[0].Rows[0]["pica47"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra47))
                                {
                                    hla47.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica47\\l\\" + stra47);
                                    hla47.Text = "图片";
                                }
                                else
                                {
                                    hla47.Text = "";
                                }
                                string stra52 = dsinfo.ds.Tables[0].Rows[0]["pica52"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra52))
                                {
                                    hla52.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica52\\l\\" + stra52);
                                    hla52.Text = "图片";
                                }
                                else
                                {
                                    hla52.Text = "";
                                }
                                string stra54 = dsinfo.ds.Tables[0].Rows[0]["pica54"].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(stra54))
                                {
                                    hla54.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pica54\\l\\" + stra54);
                                    hla54.Text = "图片";
                                }
                                else
                                {
                                    hla54.Text = "";
                                }
                                // All four detail views are keyed by the trimmed A1 label text.
                                // Each one overwrites dsinfo, so they must stay after the last
                                // read of the main record above.
                                this.viewassess(A1.Text.Trim());
                                this.viewjianli(A1.Text.Trim());
                                this.viewqita(A1.Text.Trim());
                                this.viewcontract(A1.Text.Trim());
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Binds gvAssess to every assessment row for the given A1 value. On error, the alert is
        /// shown and the grid keeps its previous binding.
        /// </summary>
        private void viewassess(string strA1_)
        {
            dsinfo = rl_assessBLL.selectListA1(strA1_);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                gvAssess.DataSource = dsinfo.ds;
                gvAssess.DataBind();
            }
        }
        /// <summary>
        /// Binds gvJianli to the work-history rows for the given A1 value, with the same error
        /// handling as viewassess.
        /// </summary>
        private void viewjianli(string strA1_)
        {
            dsinfo = RL_WorkexperienceBLL.selectListA1(strA1_);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                gvJianli.DataSource = dsinfo.ds;
                gvJianli.DataBind();
            }
        }
        /// <summary>
        /// Binds dvOtherinfo to the other-info rows for the given A1 value and switches it to
        /// ReadOnly after binding, so it cannot be edited on this page.
        /// </summary>
        private void viewqita(string strA1_)
        {
            dsinfo = rl_otherinfoBLL.selectListA1(strA1_);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                dvOtherinfo.DataSource = dsinfo.ds;
                dvOtherinfo.DataBind();
                dvOtherinfo.ChangeMode(DetailsViewMode.ReadOnly);
            }
        }
        /// <summary>
        /// On data rows only, hovering stores the row's current background in the script variable c
        /// and sets a highlight colour. Moving away restores the stored colour.
        /// </summary>
        protected void gvcontract_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Binds gvcontract to the contract rows for the given A1 value. Each row's LinkButton1 is
        /// what gvcontract_SelectedIndexChanging uses to locate the file.
        /// </summary>
        private void viewcontract(string strA1_)
        {
            dsinfo = contractBLL.selectListA1(strA1_);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                gvcontract.DataSource = dsinfo.ds;
                gvcontract.DataBind();
            }
        }
        /// <summary>
        /// Builds the file path from the selected row's LinkButton1: ToolTip gives the subfolder
        /// and Text gives the file name. For example, ToolTip "123" and Text "a.pdf" give
        /// filemappath()+"rl\contract\123\a.pdf".
        /// </summary>
        protected void gvcontract_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lbdownload = (LinkButton)gvcontract.Rows[e.NewSelectedIndex].FindControl("LinkButton1");
            string filepath = lspub.filemappath() + "rl\\contract\\" + lbdownload.ToolTip + "\\" + lbdownload.Text;
            try
            {
                // The file is opened read-only, and FileShare.Read lets other readers open it at
                // the same time.
                using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";                                                //设置字符集类型
                    // The file name is URL-encoded in the Content-Disposition header so that
                    // non-ASCII names reach the browser in a form it can decode.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(lbdownload.Text));//设置HTTP头，保证文件名为中文
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    // The content type is always application/pdf, whatever the file's extension.
                    Response.ContentType = "application/pdf";

                    // The whole file is loaded into one buffer sized to its length. The cast to
                    // int limits this to files under 2 GB.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    // Ends the response after the bytes are sent, so none of the page's own markup
                    // is appended to the download.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any exception while opening or sending the file is reported to the user only as
                // a generic download-failure alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// The four link-button handlers each redirect to an editing page in the same folder: basic
        /// info, assessment, work history and other info.
        /// </summary>
        protected void lbtjiben_Click(object sender, EventArgs e)
        {
            Response.Redirect("edit.aspx");
        }
        protected void lbtkaohe_Click(object sender, EventArgs e)
        {
            Response.Redirect("edit_assess.aspx");
        }
        protected void lbtjianli_Click(object sender, EventArgs e)
        {
            Response.Redirect("edit_workexperience.aspx");
        }
        protected void lbtqita_Click(object sender, EventArgs e)
        {
            Response.Redirect("editqita.aspx");
        }
    }
}
