/*
 * Shows a read-only view of one personnel record and its related lists, and serves contract files
 * for download. Page_Load first requires an Mg object in session, then looks up the staff record
 * by its MgId. On the first request only, it fills dozens of labels from one row, builds photo and
 * attachment links, and uses that row's A1 text as the key for four more queries. Those queries
 * fill the assessment grid, the work experience grid, the other-info DetailsView and the contract
 * grid. The list loaders all overwrite the shared dsinfo field in turn, and every failure is shown
 * as a client alert.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Web;
using System.Text;
namespace Web.rl.show
{
    /// <summary>
    /// 劳动人事考核情况页面
    /// </summary>
    public partial class RLView : Page
    {
        /// <summary>
        /// Holds the result of whichever query ran last; Page_Load and each View method replace it,
        /// so its contents depend on call order.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Each business object below is used for a single lookup: SelectListA1, or GetStaffStaffId
        /// for staffBLL.
        /// </summary>
        private readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly RL.BLL.RLAssess rl_assessBLL = new RL.BLL.RLAssess();
        private readonly RL.BLL.RLWorkExperience RL_WorkexperienceBLL = new RL.BLL.RLWorkExperience();
        private readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();
        private readonly RL.BLL.RLContract contractBLL = new RL.BLL.RLContract();
        /// <summary>
        /// FileMappath() supplies the root that every photo, attachment and contract path in this
        /// page is built on.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Replaced in Page_Load by the object stored in session, so the instance created here is
        /// not the one the handlers use.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without an Mg object in session there is no MgId to look up, so the user is sent
            // back to the default page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // A non-null StrException is how the business layer reports failure. The message is
            // alerted and nothing further loads.
            GARTATRO.Model.DataSetInfo staffinfo = staffBLL.GetStaffStaffId(mg.MgId); //如果账户有问题就退出
            if (staffinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + staffinfo.StrException + "')</script>");
                return;
            }
            // The staff number must equal this fixed constant. Any other value clears the whole
            // session and registers a script that moves the parent window to the quit page.
            if (staffinfo.StrStaffNum !=
                "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
            {
                Session.RemoveAll();
                // 结束会话，跳转到登录页面
                ClientScript.RegisterStartupScript(GetType(), "",
                "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
            }
            // Loading runs only on the first request. On postbacks the labels and grids keep their
            // values from view state, and the contract download depends on that to find its rows.
            if (!Page.IsPostBack)
            {
                // Looked up by MgId, and only the first row is used. If the table is empty, every
                // label keeps its markup default and none of the related lists are loaded.
                dsinfo = rl_listBLL.SelectListA1(mg.MgId);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Each column is copied to the control with the same name; a DBNull value
                    // shows as an empty string. Columns A20, A25, A35, A47, A52 and A54 go to
                    // controls ending in _t, and each of those is paired with an attachment link
                    // built further down. Column A17 is not read.
                    A1.Text = dsinfo.Ds.Tables[0].Rows[0]["A1"].ToString();
                    A2.Text = dsinfo.Ds.Tables[0].Rows[0]["A2"].ToString();
                    A3.Text = dsinfo.Ds.Tables[0].Rows[0]["A3"].ToString();
                    A4.Text = dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString();
                    A5.Text = dsinfo.Ds.Tables[0].Rows[0]["A5"].ToString();
                    
                    A6.Text = dsinfo.Ds.Tables[0].Rows[0]["A6"].ToString();
                    A7.Text = dsinfo.Ds.Tables[0].Rows[0]["A7"].ToString();
                    A8.Text = dsinfo.Ds.Tables[0].Rows[0]["A8"].ToString();
                    A9.Text = dsinfo.Ds.Tables[0].Rows[0]["A9"].ToString();
                    A10.Text = dsinfo.Ds.Tables[0].Rows[0]["A10"].ToString();
                    
                    A11.Text = dsinfo.Ds.Tables[0].Rows[0]["A11"].ToString();
                    A12.Text = dsinfo.Ds.Tables[0].Rows[0]["A12"].ToString();
                    A13.Text = dsinfo.Ds.Tables[0].Rows[0]["A13"].ToString();
                    A14.Text = dsinfo.Ds.Tables[0].Rows[0]["A14"].ToString();
                    A15.Text = dsinfo.Ds.Tables[0].Rows[0]["A15"].ToString();
                   
                    A16.Text = dsinfo.Ds.Tables[0].Rows[0]["A16"].ToString();
                    A18.Text = dsinfo.Ds.Tables[0].Rows[0]["A18"].ToString();
                    A19.Text = dsinfo.Ds.Tables[0].Rows[0]["A19"].ToString();
                    A20_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A20"].ToString();
                    A21.Text = dsinfo.Ds.Tables[0].Rows[0]["A21"].ToString();
                    
                    A22.Text = dsinfo.Ds.Tables[0].Rows[0]["A22"].ToString();
                    A23.Text = dsinfo.Ds.Tables[0].Rows[0]["A23"].ToString();
                    A24.Text = dsinfo.Ds.Tables[0].Rows[0]["A24"].ToString();
                    A25_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A25"].ToString();
                    A26.Text = dsinfo.Ds.Tables[0].Rows[0]["A26"].ToString();
                    
                    A27.Text = dsinfo.Ds.Tables[0].Rows[0]["A27"].ToString();
                    A28.Text = dsinfo.Ds.Tables[0].Rows[0]["A28"].ToString();
                    A29.Text = dsinfo.Ds.Tables[0].Rows[0]["A29"].ToString();
                    A30.Text = dsinfo.Ds.Tables[0].Rows[0]["A30"].ToString();
                    A31.Text = dsinfo.Ds.Tables[0].Rows[0]["A31"].ToString();
                    
                    A32.Text = dsinfo.Ds.Tables[0].Rows[0]["A32"].ToString();
                    A33.Text = dsinfo.Ds.Tables[0].Rows[0]["A33"].ToString();
                    A34.Text = dsinfo.Ds.Tables[0].Rows[0]["A34"].ToString();
                    A35_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A35"].ToString();
                    A36.Text = dsinfo.Ds.Tables[0].Rows[0]["A36"].ToString();
                   
                    A37.Text = dsinfo.Ds.Tables[0].Rows[0]["A37"].ToString();
                    A38.Text = dsinfo.Ds.Tables[0].Rows[0]["A38"].ToString();
                    A39.Text = dsinfo.Ds.Tables[0].Rows[0]["A39"].ToString();
                    A40.Text = dsinfo.Ds.Tables[0].Rows[0]["A40"].ToString();
                    A41.Text = dsinfo.Ds.Tables[0].Rows[0]["A41"].ToString();
                   
                    A42.Text = dsinfo.Ds.Tables[0].Rows[0]["A42"].ToString();
                    A43.Text = dsinfo.Ds.Tables[0].Rows[0]["A43"].ToString();
                    A44.Text = dsinfo.Ds.Tables[0].Rows[0]["A44"].ToString();
                    A45.Text = dsinfo.Ds.Tables[0].Rows[0]["A45"].ToString();
                    A46.Text = dsinfo.Ds.Tables[0].Rows[0]["A46"].ToString();
                   
                    A47_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A47"].ToString();
                    A48.Text = dsinfo.Ds.Tables[0].Rows[0]["A48"].ToString();
                    A49.Text = dsinfo.Ds.Tables[0].Rows[0]["A49"].ToString();
                    A50.Text = dsinfo.Ds.Tables[0].Rows[0]["A50"].ToString();
                    A51.Text = dsinfo.Ds.Tables[0].Rows[0]["A51"].ToString();
                   
                    A52_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A52"].ToString();
                    A53.Text = dsinfo.Ds.Tables[0].Rows[0]["A53"].ToString();
                    A54_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A54"].ToString();
                    A55.Text = dsinfo.Ds.Tables[0].Rows[0]["A55"].ToString();
                    A56.Text = dsinfo.Ds.Tables[0].Rows[0]["A56"].ToString();
                    
                    A57.Text = dsinfo.Ds.Tables[0].Rows[0]["A57"].ToString();
                    /*显示照片*/
                    string strpic = dsinfo.Ds.Tables[0].Rows[0]["pic"].ToString().Trim();
                    // A blank or whitespace-only name clears both the image and its link.
                    // Otherwise the small copy under rl\pic\s\ is shown through img.aspx, and the
                    // large copy under rl\pic\l\ opens through imgshow.aspx. For example, a root R
                    // and pic "x.jpg" produce imgurl=UrlEncode(R + "rl\pic\s\x.jpg"), so the full
                    // physical path travels in the query string.
                    if (!string.IsNullOrWhiteSpace(strpic))
                    {
                        img.ImageUrl = "/share/img.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pic\s\" + strpic);
                        hlimg.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pic\l\" + strpic);
                    }
                    else
                    {
                        img.ImageUrl = "";
                        hlimg.NavigateUrl = "";
                    }
                    // Attachment links point only at the large copy in each column's own folder
                    // (rl\<column>\l\). When the name is blank, only the caption is cleared and
                    // NavigateUrl is left unchanged.
                    string strpica3a = dsinfo.Ds.Tables[0].Rows[0]["pica3a"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica3a))
                    {
                        hla3a.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica3a\l\" + strpica3a);
                        // The two A3 attachments get distinct captions (portrait side and emblem
                        // side) so the two links can be told apart; the other attachments share a
                        // generic caption.
                        hla3a.Text = "人像面图片";
                    }
                    else
                    {
                        hla3a.Text = "";
                    }
                    string strpica3b = dsinfo.Ds.Tables[0].Rows[0]["pica3b"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica3b))
                    {
                        hla3b.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica3b\l\" + strpica3b);
                        hla3b.Text = "国徽面图片";
                    }
                    else
                    {
                        hla3b.Text = "";
                    }
                    string strpica20 = dsinfo.Ds.Tables[0].Rows[0]["pica20"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica20))
                    {
                        hla20.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica20\l\" + strpica20);
                        hla20.Text = "图片";
                    }
                    else
                    {
                        hla20.Text = "";
                    }
                    string strpica25 = dsinfo.Ds.Tables[0].Rows[0]["pica25"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica25))
                    {
                        hla25.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica25\l\" + strpica25);
                        hla25.Text = "图片";
                    }
                    else
                    {
                        hla25.Text = "";
                    }
                    string strpica35 = dsinfo.Ds.Tables[0].Rows[0]["pica35"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica35))
                    {
                        hla35.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica35\l\" + strpica35);
                        hla35.Text = "图片";
                    }
                    else
                    {
                        hla35.Text = "";
                    }
                    string strpica47 = dsinfo.Ds.Tables[0].Rows[0]["pica47"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica47))
                    {
                        hla47.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica47\l\" + strpica47);
                        hla47.Text = "图片";
                    }
                    else
                    {
                        hla47.Text = "";
                    }
                    string strpica52 = dsinfo.Ds.Tables[0].Rows[0]["pica52"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica52))
                    {
                        hla52.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica52\l\" + strpica52);
                        hla52.Text = "图片";
                    }
                    else
                    {
                        hla52.Text = "";
                    }
                    string strpica54 = dsinfo.Ds.Tables[0].Rows[0]["pica54"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(strpica54))
                    {
                        hla54.NavigateUrl = "/share/imgshow.aspx?imgurl=" +
                            Server.UrlEncode(LsC.FileMappath() + @"rl\pica54\l\" + strpica54);
                        hla54.Text = "图片";
                    }
                    else
                    {
                        hla54.Text = "";
                    }
                    /*显示照片结束*/
                    ViewAssess(A1.Text.Trim());
                    ViewJianli(A1.Text.Trim());
                    ViewQita(A1.Text.Trim());
                    ViewContract(A1.Text.Trim());
                }
            }
        }

        /// <summary>
        /// 绑定查看考核
        /// </summary>
        /// <param name="strA1_"></param>
        private void ViewAssess(string strA1_)
        {
            // On failure the alert is registered and the grid is left unbound, so it renders empty
            // or with its empty template.
            dsinfo = rl_assessBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no DataMember set, binding to a DataSet uses its first table.
            gvAssess.DataSource = dsinfo.Ds;
            gvAssess.DataBind();
        }

        /// <summary>
        /// 绑定查看简历
        /// </summary>
        /// <param name="strA1_"></param>
        private void ViewJianli(string strA1_)
        {
            // Same pattern as ViewAssess, applied to the work experience list.
            dsinfo = RL_WorkexperienceBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvJianli.DataSource = dsinfo.Ds;
            gvJianli.DataBind();
        }

        /// <summary>
        /// 绑定查看其他情况
        /// </summary>
        /// <param name="strA1_"></param>
        private void ViewQita(string strA1_)
        {
            // The DetailsView shows one record of the first table; which one depends on the
            // control's page index.
            dsinfo = rl_otherinfoBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dvOtherinfo.DataSource = dsinfo.Ds;
            dvOtherinfo.DataBind();
            // The view is forced to read-only after binding so it never opens in edit or insert
            // mode on this page.
            dvOtherinfo.ChangeMode(DetailsViewMode.ReadOnly);
        }

        /// <summary>
        /// 合同行数据绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvContractRowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows are skipped. The row's current background is saved in
            // the page-global script variable c on mouseover and restored from it on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// 绑定查询合同
        /// </summary>
        /// <param name="strA1_"></param>
        private void ViewContract(string strA1_)
        {
            // The rows bound here are what GvContractSelectedIndexChanging later reads back by
            // index.
            dsinfo = contractBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvcontract.DataSource = dsinfo.Ds;
            gvcontract.DataBind();
        }

        /// <summary>
        /// 选中切换时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvContractSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The selected row's LinkButton1 supplies both parts of the path: its ToolTip becomes
            // the subfolder and its Text the file name. For example, ToolTip "123" and Text
            // "a.pdf" give root + "rl\contract\123\a.pdf".
            LinkButton lbwj = (LinkButton)gvcontract.Rows[e.NewSelectedIndex].FindControl("LinkButton1");
            string strfile = LsC.FileMappath() + @"rl\contract\" + lbwj.ToolTip + @"\" + lbwj.Text;
            // If the file is missing or unreadable, or anything else in this block throws, control
            // reaches the catch, which registers a generic download-failed alert and lets the page
            // render normally.
            try
            {
                // FileShare.Read lets other requests read the same file while it is being sent.
                using (FileStream fs = new FileStream(strfile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Clearing the response drops any page output already buffered, so the
                    // response body holds only the file bytes.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so non-ASCII names survive in the header. The
                    // content type is always PDF, whatever the file's extension.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(lbwj.Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/pdf";
                    // The whole file is loaded into one array and written in a single call.
                    byte[] byte1 = new byte[fs.Length];
                    fs.Read(byte1, 0, (int)fs.Length);
                    Response.BinaryWrite(byte1);

                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();

                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// 基本情况编辑点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtJibenClick(object sender, EventArgs e)
        {
            // This relative URL resolves in the same folder as this page, and so do the three edit
            // redirects below.
            Response.Redirect("Edit.aspx");
        }

        /// <summary>
        /// 考核编辑点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtKaoheClick(object sender, EventArgs e)
        {
            // Opens the assessment editor; no record key is passed in the URL.
            Response.Redirect("EditAssess.aspx");
        }

        /// <summary>
        /// 简历编辑点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtJianliClick(object sender, EventArgs e)
        {
            // Opens the work experience editor, again without a key in the URL.
            Response.Redirect("EditWorkExperience.aspx");
        }

        /// <summary>
        /// 其他情况编辑点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtQitaClick(object sender, EventArgs e)
        {
            // Opens the other-info editor, again without a key in the URL.
            Response.Redirect("EditQita.aspx");
        }

        /// <summary>
        /// gvAssess创建行时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvAssessRowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for every row type, header included, so the header cells get the
            // same widths as the data cells.
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width is split evenly using integer division. For example, 7 cells give 100 / 7
            // = 14% each, leaving 2% of the row unassigned.
            int iwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Setting the style attribute replaces any inline style already on the cell,
                // leaving only the computed width.
                e.Row.Cells[i].Attributes.Add("style", "width:" + iwidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
