/*
 * Loads one bid record, picked by the `bidid` query string, into an edit form and writes the
 * edited form back through `updateBidlist`. The first request binds the department and agent
 * drop-downs, fills the form from the stored row, and then fills the agent contact boxes from the
 * selected agent. Bid and win attachments are stored as '|'-joined file names. The two upload
 * handlers save files under cg/bid and cg/winbid with a timestamp prefix and add each one as a
 * checked item. On save, checked names are kept and unchecked files are deleted from disk only
 * after the update reports no exception. An empty date is written as 1900-1-1, which `showbid`
 * shows as a blank box.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO; 

namespace Web.cg.show
{
    /// <summary>
    /// 资料录入
    /// </summary>
    public partial class bidedit : System.Web.UI.Page
    {
        /// <summary>
        /// Field initializers run for each page instance, so every request gets new business-layer
        /// objects.
        /// </summary>
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        private CG.BLL.CG_Bidagent bidagentBLL = new CG.BLL.CG_Bidagent();

        /// <summary>
        /// Each query method overwrites `dsinfo`, and callers read it right after the call, so its
        /// content only holds until the next query.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        private GARTATRO.BLL.LS_Departmentandpost departmentBLL = new GARTATRO.BLL.LS_Departmentandpost();
        /// <summary>
        /// The result of `filemappath()` is the prefix onto which cg/bid and cg/winbid are appended
        /// to form the two attachment folders.
        /// </summary>
        private lspublic lspub = new lspublic();

        /// <summary>
        /// Replaced from `Session["mg"]` in each handler that needs `mgid` or `mgname`.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Every request checks that the user is in session and holds a "采购" permission row;
        /// only the first request binds the lists. Lists are bound before showbid because showbid
        /// selects department and agent items by their text.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // `Response.Redirect(string)` ends the response, so the cast below is not reached when
            // the session is empty.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //判断权限 
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // A failed permission query counts as no permission: the script sends the browser to
            // application.aspx and `Response.End` stops the page.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // Any row for this `mgid` in the "采购" category grants access.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // On postback the controls keep their posted values, and reloading the stored row
                // here would overwrite the user's edits before the click handlers run.
                if (!this.Page.IsPostBack)
                {
                    viewDepartment();
                    showbidagent();
                    showbid();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }
        /// <summary>
        /// 显示机构
        /// </summary>
        private void viewDepartment()
        {
            dsinfo = departmentBLL.selectdepartment();
            if (dsinfo.strException != null)
            {
                // On failure the list stays empty, so the department lookup in `showbid` finds
                // nothing to select.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('所属机构查询异常')</script>");
                return;
            }
            ddlDepartment.DataSource = dsinfo.ds;
            // Only `DataTextField` is set, so each item's value equals its text.
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
        }
        /// <summary>
        /// Parses every input before writing anything, and any parse failure alerts and returns
        /// with nothing saved or deleted. A blank title also stops the save. After a successful
        /// update, unchecked files in both lists are deleted and the browser goes to bid.aspx.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Uses the same "采購" query as `Page_Load`; on failure the alert script is registered
            // and the save is skipped.
            if (!hasProcurementPermission())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }
            // The label was filled by `showbid` on the first load, and its text comes back from
            // view state on this postback.
            string bidid = lbBidid.Text;
            // Item values equal their text, so this is the company name or "无代理".
            string bidagent = ddlBidagent.Text;
            string contacts = tbContacts.Text.Trim();
            string bidagenttel = tbBidagenttel.Text.Trim();
            string bidagentemail = tbBidagentemail.Text.Trim();
            string bidnoticetitle = tbTitle.Text.Trim();
            string bidnoticeid= tbBidnoticeid.Text.Trim();
            string attachment = "";
            List<string> pendingDeletes = new List<string>();
            string filepathurl = lspub.filemappath() + "cg/bid";
            // If the folder does not exist, `attachment` stays empty and no bid file is queued for
            // deletion.
            if (cblFileList.Items.Count > 0)
            {
                if (Directory.Exists(filepathurl))
                {
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        // An unchecked entry is queued and removed from disk only after the
                        // update below succeeds.
                        if (cblFileList.Items[i].Selected)
                        {
                            // Checked items a.pdf and b.doc build "a.pdf|b.doc|" here, and the
                            // `TrimEnd` after the loop turns it into "a.pdf|b.doc".
                            attachment = attachment + cblFileList.Items[i].Text + "|";
                        }
                        else
                        {
                            // A name that resolves outside the folder gives null and is not
                            // queued.
                            string deletepath = resolveInFolder(filepathurl, cblFileList.Items[i].Text);
                            if (deletepath != null)
                            {
                                pendingDeletes.Add(deletepath);
                            }
                        }
                    }
                    attachment = attachment.TrimEnd(new char[] { '|' });

                }
            }
            string bidweb = tbBidweb.Text.Trim();
            // 1900-1-1 is the value written for a blank date; `showbid` leaves a stored date whose
            // text starts with "1900" out of the box.
            DateTime biddatestar = Convert.ToDateTime("1900-1-1");
            DateTime bidopendate = Convert.ToDateTime("1900-1-1");
            if (!string.IsNullOrWhiteSpace(tbBiddatestar.Text))
            {
                try
                {
                    // `Convert.ToDateTime(string)` parses with the current culture, so the
                    // accepted formats follow the server's culture settings.
                    biddatestar = Convert.ToDateTime(tbBiddatestar.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('挂网日期格式不正确。')</script>");
                    return;
                }
            }
            if (!string.IsNullOrWhiteSpace(tbBidopendate.Text))
            {
                try
                {
                    bidopendate = Convert.ToDateTime(tbBidopendate.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('开标日期格式不正确。')</script>");
                    return;
                }
            }
            string winbidnoticeid = tbWinbidnoticeid.Text.Trim();
            string winbider = tbWinbider.Text.Trim();
            double winbidprice = 0;
            // A blank price is stored as 0, and `showbid` shows a blank stored price as "0" as
            // well.
            if (string.IsNullOrWhiteSpace(tbWinbidprice.Text))
            {
                winbidprice = 0;
            }
            else
            {
                try
                {
                    // Uses the current culture, so the decimal separator follows the server's
                    // culture settings.
                    winbidprice = Convert.ToDouble(tbWinbidprice.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                    return;
                }
            }

            string winattachment = "";
            // The win attachments follow the same rules as the bid list, using their own folder.
            string filepathurl2 = lspub.filemappath() + "cg/winbid";
            if (cblWinFilelist.Items.Count > 0)
            {
                if (Directory.Exists(filepathurl2))
                {
                    for (int i = 0; i < cblWinFilelist.Items.Count; i++)
                    {
                        if (cblWinFilelist.Items[i].Selected)
                        {
                            winattachment = winattachment + cblWinFilelist.Items[i].Text + "|";
                        }
                        else
                        {
                            // Goes into the same queue as the bid files, so files from both
                            // folders are removed only after the update.
                            string deletepath = resolveInFolder(filepathurl2, cblWinFilelist.Items[i].Text);
                            if (deletepath != null)
                            {
                                pendingDeletes.Add(deletepath);
                            }
                        }
                    }
                    winattachment = winattachment.TrimEnd(new char[] { '|' });

                }
            }
            // 中标日期
            DateTime winbiddateend = Convert.ToDateTime("1900-1-1");
            // A blank win date falls back to 1900-1-1, the same as the other dates.
            if (!string.IsNullOrWhiteSpace(tbWinbiddateend.Text))
            {
                try
                {
                    winbiddateend = Convert.ToDateTime(tbWinbiddateend.Text.Trim());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('中标日期格式不正确。')</script>");
                    return;
                }
            }

            // Without a title nothing is written and no file is deleted.
            if (!string.IsNullOrWhiteSpace(bidnoticetitle))
            {
                trinfo = bidlistBLL.updateBidlist(bidid, bidagent, contacts, bidagenttel, bidagentemail, bidnoticetitle, bidnoticeid,
                    attachment, bidweb, biddatestar, bidopendate,
                    winbidnoticeid, winbider, winbidprice, winattachment, winbiddateend, mg.mgid, mg.mgname, ddlState.Text);
                // Returns before the deletions, so on a failed update the unchecked files stay on
                // disk and the form keeps its state.
                if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                // `File.Delete` does not throw for a path that no longer exists.
                foreach (string deletepath in pendingDeletes)
                {
                    File.Delete(deletepath);
                }
                Response.Redirect("bid.aspx");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>"); return;
            }
        }
        /// <summary>
        /// 显示代理机构
        /// </summary>
        private void showbidagent()
        {
            dsinfo = bidagentBLL.selectBidagent("");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlBidagent.DataSource = dsinfo.ds;
            ddlBidagent.DataTextField = "company";
            ddlBidagent.DataBind();
            // Added last as a plain item whose text and value are both "无代理"; `getbidagentinfo`
            // tests for this exact text.
            ddlBidagent.Items.Add("无代理");
        }
        /// <summary>
        /// 获取代理机构资料
        /// </summary>
        private void getbidagentinfo()
        {
            // "无代理" clears the three contact boxes instead of looking up an agent.
            if (ddlBidagent.Text == "无代理")
            {
                tbContacts.Text = "";
                tbBidagenttel.Text = "";
                tbBidagentemail.Text = "";
                return;
            }
            dsinfo = bidagentBLL.selectBidagent(ddlBidagent.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first row is used; with no row the boxes keep their current text.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tbContacts.Text = dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString();
                tbBidagenttel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();
                tbBidagentemail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();
            }
        }
        /// <summary>
        /// 显示招投标信息
        /// </summary>
        private void showbid()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Read only on the first load, because `Page_Load` calls this method only outside
            // postbacks.
            string bidid = Request.QueryString["bidid"];
            dsinfo = bidlistBLL.selectBidlist(bidid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no row the form stays empty, but `getbidagentinfo` below still runs for the
            // default agent.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbBidid.Text = dsinfo.ds.Tables[0].Rows[0]["bidid"].ToString();
                tbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                // Works only because `viewDepartment` bound the list first; with no match, the
                // list keeps its default first item.
                ListItem iLis = ddlDepartment.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["department"].ToString());
                if (iLis != null)
                {
                    ddlDepartment.SelectedIndex = ddlDepartment.Items.IndexOf(iLis);
                }
                ListItem iLis2 = ddlBidagent.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["bidagent"].ToString());
                if (iLis2 != null)
                {
                    ddlBidagent.SelectedIndex = ddlBidagent.Items.IndexOf(iLis2);
                }
                // These stored values are overwritten by `getbidagentinfo` at the end of this
                // method whenever the agent lookup returns a row, or cleared for "无代理".
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString()))
                {
                    tbContacts.Text = dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["bidagenttel"].ToString()))
                {
                    tbBidagenttel.Text = dsinfo.ds.Tables[0].Rows[0]["bidagenttel"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["bidagentemail"].ToString()))
                {
                    tbBidagentemail.Text = dsinfo.ds.Tables[0].Rows[0]["bidagentemail"].ToString();
                }
                tbBidnoticeid.Text = dsinfo.ds.Tables[0].Rows[0]["bidnoticeid"].ToString();
                // 招标附件
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // "a.pdf|b.doc" becomes two items, each added and checked, so saving without
                    // changes keeps both.
                    string[] strfile = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < strfile.Length; i++)
                    {
                        cblFileList.Items.Add(strfile[i]);
                        // `Items.Add(string)` sets the value equal to the text, so `FindByValue`
                        // finds the item just added.
                        cblFileList.Items.FindByValue(strfile[i]).Selected = true;
                    }
                }
                tbBidweb.Text = dsinfo.ds.Tables[0].Rows[0]["bidweb"].ToString();
                // DBNull's text is "", so a null date fails the length test and the box stays
                // blank, just like a 1900 date.
                if (dsinfo.ds.Tables[0].Rows[0]["biddatestar"].ToString().Length >= 4 && dsinfo.ds.Tables[0].Rows[0]["biddatestar"].ToString().Substring(0, 4) != "1900")
                {
                    try
                    {
                        // Reformats as yyyy-MM-dd; if the text cannot be parsed, the box is left
                        // blank.
                        tbBiddatestar.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["biddatestar"].ToString()).ToString("yyyy-MM-dd");
                    }
                    catch
                    {
                        tbBiddatestar.Text = "";
                    }
                }
                if (dsinfo.ds.Tables[0].Rows[0]["bidopendate"].ToString().Length >= 4 && dsinfo.ds.Tables[0].Rows[0]["bidopendate"].ToString().Substring(0, 4) != "1900")
                {
                    try
                    {
                        tbBidopendate.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["bidopendate"].ToString()).ToString("yyyy-MM-dd");
                    }
                    catch
                    {
                        tbBidopendate.Text = "";
                    }
                }
                tbWinbidnoticeid.Text = dsinfo.ds.Tables[0].Rows[0]["winbidnoticeid"].ToString();
                tbWinbider.Text = dsinfo.ds.Tables[0].Rows[0]["winbider"].ToString();
                if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString()))
                {
                    tbWinbidprice.Text = "0";
                }
                else
                {
                    tbWinbidprice.Text = dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString();
                }
                cblWinFilelist.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString()))
                {
                    lbFileNameList2.Visible = true;
                    string[] strfile = dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < strfile.Length; i++)
                    {
                        cblWinFilelist.Items.Add(strfile[i]);
                        cblWinFilelist.Items.FindByValue(strfile[i]).Selected = true;
                    }
                }
                if (dsinfo.ds.Tables[0].Rows[0]["winbiddateend"].ToString().Length >= 4 && dsinfo.ds.Tables[0].Rows[0]["winbiddateend"].ToString().Substring(0, 4) != "1900")
                {
                    try
                    {
                        tbWinbiddateend.Text = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["winbiddateend"].ToString()).ToString("yyyy-MM-dd");
                    }
                    catch
                    {
                        tbWinbiddateend.Text = "";
                    }
                }
            }
            // Runs even when no bid row was found, and fills or clears the contact boxes from the
            // current agent selection.
            getbidagentinfo();
        }
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            // A failed permission check saves no file.
            if (!hasProcurementPermission())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }
            string fileName = FileUpload1.FileName; //文件名           
            // `publicBLL.Filename` decides which names are accepted; the alert lists the
            // extensions shown to the user.
            if (!publicBLL.Filename(fileName))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>"); return;
            }
            // The prefix is the current time down to the second, so two uploads with the same name
            // get the same stored name only within the same second.
            string name = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileName; //将时间作为文件名          
            string filepathurl = lspub.filemappath() + "cg/bid";
            // Created on demand; the save handler only reads the checkbox list when this folder
            // exists.
            if (!Directory.Exists(filepathurl))
            {
                Directory.CreateDirectory(filepathurl);
            }
            string filesavepath = filepathurl + "\\" + name; //将要把文件保存到该目录下          
            FileUpload1.SaveAs(filesavepath); //保存
            // The file is on disk now but reaches the record only through a successful save; if it
            // is unchecked before saving, the save deletes it.
            cblFileList.Items.Add(name); cblFileList.Items.FindByValue(name).Selected = true;
            lbFileNameList.Visible = true;
        }

     

        /// <summary>
        /// Handles only request-validation errors, by writing a message with a back link and
        /// clearing the error; any other exception is left to normal error handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();

            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// Works the same way as `btUpload_Click`, but uses `FileUpload2`, the cg/winbid folder and
        /// `cblWinFilelist`.
        /// </summary>
        protected void btUpload2_Click(object sender, EventArgs e)
        {
            if (!hasProcurementPermission())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }
            string fileName = FileUpload2.FileName; //文件名     
            if (!publicBLL.Filename(fileName))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>"); return;
            }
            string name = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileName; //将时间作为文件名          
            string filepathurl = lspub.filemappath() + "cg/winbid";
            if (!Directory.Exists(filepathurl))
            {
                Directory.CreateDirectory(filepathurl);
            }
            string filesavepath = filepathurl + "\\" + name; //将要把文件保存到该目录下          
            FileUpload2.SaveAs(filesavepath); //保存
            cblWinFilelist.Items.Add(name); cblWinFilelist.Items.FindByValue(name).Selected = true;
            lbFileNameList2.Visible = true;
        }

        /// <summary>
        /// Returns true only when the session holds an `mg`, the "采购" query reports no exception
        /// and at least one row comes back. Because it uses `as`, a missing session gives false
        /// rather than a redirect.
        /// </summary>
        private bool hasProcurementPermission()
        {
            GARTATRO.Model.mg user = Session["mg"] as GARTATRO.Model.mg;
            if (user == null)
            {
                return false;
            }
            GARTATRO.Model.datasetinfo info = permissioncategoriesBLL.selectPermission_staff(user.mgid, "采购");
            return info.strException == null && info.ds.Tables[0].Rows.Count > 0;
        }

        /// <summary>
        /// Refills the contact boxes from the newly selected agent, replacing any text the user
        /// typed.
        /// </summary>
        protected void ddlBidagent_SelectedIndexChanged(object sender, EventArgs e)
        {
            getbidagentinfo();
        }

        /// <summary>
        /// 取得目录内文件的完整路径，不在该目录内时返回 null
        /// </summary>
        private static string resolveInFolder(string folder, string name)
        {
            // The single trailing separator stops a sibling such as cg\bid2 from matching the root
            // cg\bid\.
            string root = Path.GetFullPath(folder).TrimEnd('\\', '/') + "\\";
            // `GetFullPath` collapses ".." segments, so a name such as ..\x.txt resolves to
            // cg\x.txt, which fails the prefix test below.
            string full = Path.GetFullPath(folder + "\\" + name);
            // The comparison ignores case, in line with Windows path matching.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full : null;
        }

        /// <summary>
        /// Returns to the list without saving.
        /// </summary>
        protected void linklistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("bid.aspx");
        }

        /// <summary>
        /// Leaves without saving, so any edits on the form are lost.
        /// </summary>
        protected void btAddBidAgent_Click(object sender, EventArgs e)
        {
            Response.Redirect("BidAgentAdd.aspx");
        }
    }
}
