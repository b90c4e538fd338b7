/*
 * Lets a user who holds the 财务 or 采购 permission category fill in bid details for one application
 * after the fact. The application is named by the Iouid query string. On first load the page
 * checks permissions and binds the department and agency lists, then showbid loads or creates the
 * bid row and fills the form. From then on the id lives in lbAppiouid for every postback. The two
 * upload buttons save files into the cg/bid and cg/winbid folders and add them, checked, to their
 * lists. Saving joins the checked names with '|', deletes unchecked files from disk, writes the
 * bid row and moves on to SupplementContract.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using CG.BLL;

namespace Web.cg.show
{
    public partial class SupplementBid : System.Web.UI.Page
    {
        /// <summary>
        /// The business-layer objects are created with each page instance, so every request gets
        /// new ones.
        /// </summary>
        CG_Application applicationBLL = new CG_Application();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        CG_Bidlist bidlistBLL = new CG_Bidlist();
        CG_Bidagent bidagentBLL = new CG_Bidagent();
        /// <summary>
        /// dsinfo and trinfo are shared result slots that each query or update overwrites, so a
        /// result must be read before the next call replaces it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        GARTATRO.BLL.LS_Departmentandpost departmentBLL = new GARTATRO.BLL.LS_Departmentandpost();
        /// <summary>
        /// filemappath() gives the root folder; each attachment folder name used below is appended
        /// to it.
        /// </summary>
        lspublic lspub = new lspublic();
        /// <summary>
        /// Reloaded from Session["mg"] at the start of each handler that reads mgid or mgname.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no user object in session, the request is sent to the site root before any
            // permission lookup.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            String chooseid = "";
            // Permission is checked on every request, postbacks included. The 财务 category is tried
            // first, and 采购 only when that query returns no rows, so a user holding both gets
            // "cw". A query error at either step ends the response with the no-permission alert.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    chooseid = "cw";
                }
                else
                {
                    dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException != null)
                    {
                        Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                        Response.End();
                    }
                    else
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            chooseid = "cg";
                        }
                        else
                        {
                            // A user holding neither category has the response ended here and is
                            // sent back to Supplement.aspx.
                            Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            Response.End();
                        }
                    }
                }
            }
            // Loading runs only on the first request. On postbacks the controls keep their posted
            // and view-state values, and btAddNotice_Click reads those.
            if (!Page.IsPostBack)
            {
                // chooseid is only tested for being non-blank here; which category granted access
                // does not change what the page shows.
                if (!String.IsNullOrWhiteSpace(chooseid))
                {
                    // A missing Iouid parameter gets the no-permission alert. A parameter that is
                    // present but blank gets the data-error alert and a return to Supplement.aspx.
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!String.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            // Order matters: showbid selects items in ddlDepartment and
                            // ddlBidagent by text, so both lists must already be bound. Its
                            // fallback to getbidagentinfo also reads the agency currently
                            // selected. The label keeps the id for every later postback handler.
                            lbAppiouid.Text = Request.QueryString["Iouid"];
                            viewDepartment();
                            showbidagent();
                            showbid();
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                        return;
                    }

                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
            }
        }

        //查看所属单位
        void viewDepartment()
        {
            // On a query error the list stays empty, so showbid finds no department item to
            // select.
            dsinfo = departmentBLL.selectdepartment();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('所属机构查询异常')</script>");
                return;
            }
            // Only DataTextField is set, so each item's value equals its text, and showbid matches
            // items by that text.
            ddlDepartment.DataSource = dsinfo.ds;
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            // The session user is read again because mgid and mgname are written to the bid row as
            // the editor.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // DropDownList.Text returns the selected item's value, which equals the company name,
            // or "无代理" when no agency is chosen.
            String bidagent = ddlBidagent.Text;
            String contacts = tbContacts.Text.Trim();
            String bidagenttel = tbBidagenttel.Text.Trim();
            String bidagentemail = tbBidagentemail.Text.Trim();
            String bidnoticetitle = tbTitle.Text.Trim();
            String bidnoticeid = tbBidnoticeid.Text.Trim();
            String attachment = "";
            // Each item in cblFileList is a file name inside this folder, added either by showbid
            // from the stored list or by btUpload_Click.
            String bidfilepath = lspub.filemappath() + "cg/bid";
            // Checked names are kept and unchecked names are deleted from disk. For items a.pdf
            // checked, b.doc unchecked and c.png checked, attachment becomes "a.pdf|c.png|",
            // trimmed below to "a.pdf|c.png", and b.doc is removed. If the folder does not exist
            // the loop is skipped and attachment stays empty whatever the list holds.
            if (cblFileList.Items.Count > 0 && Directory.Exists(bidfilepath))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        attachment = attachment + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        // Only an unchecked name that passes IsPlainFileName and exists in the
                        // folder is deleted. Any other unchecked entry is left out of attachment
                        // and nothing is deleted for it.
                        if (IsPlainFileName(cblFileList.Items[i].Text) && File.Exists(bidfilepath + "\\" + cblFileList.Items[i].Text))
                        {
                            File.Delete(bidfilepath + "\\" + cblFileList.Items[i].Text);
                        }
                    }
                }
                attachment = attachment.TrimEnd('|');
            }
            String bidweb = tbBidweb.Text.Trim();
            // 1900-1-1 marks an empty date: a blank box saves it, and showbid skips any stored
            // value whose text starts with 1900 instead of showing it.
            DateTime biddatestar = Convert.ToDateTime("1900-1-1");
            DateTime bidopendate = Convert.ToDateTime("1900-1-1");
            // Only a non-blank box is parsed. A value Convert.ToDateTime rejects stops the save
            // with an alert before anything is written to the bid row.
            if (!String.IsNullOrWhiteSpace(tbBiddatestar.Text))
            {
                try
                {
                    biddatestar = Convert.ToDateTime(tbBiddatestar.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('挂网日期格式不正确。')</script>");
                    return;
                }
            }
            if (!String.IsNullOrWhiteSpace(tbBidopendate.Text))
            {
                try
                {
                    bidopendate = Convert.ToDateTime(tbBidopendate.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('开标日期格式不正确。')</script>");
                    return;
                }
            }
            String winbidnoticeid = tbWinbidnoticeid.Text.Trim();
            String winbider = tbWinbider.Text.Trim();
            Double winbidprice = 0;
            if (String.IsNullOrWhiteSpace(tbWinbidprice.Text))
            {
                tbWinbidprice.Text = "0";
            }
            try
            {
                winbidprice = Convert.ToDouble(tbWinbidprice.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的价格不是数字')</script>");
                return;
            }


            // The win-bid list follows the same keep-checked, delete-unchecked rule against the
            // cg/winbid folder.
            String winattachmentpath = lspub.filemappath() + "cg/winbid";
            String winattachment = "";
            if (cblWinFilelist.Items.Count > 0 && Directory.Exists(winattachmentpath))
            {
                for (int i = 0; i < cblWinFilelist.Items.Count; i++)
                {
                    if (cblWinFilelist.Items[i].Selected)
                    {
                        winattachment = winattachment + cblWinFilelist.Items[i].Text + "|";
                    }
                    else
                    {
                        if (IsPlainFileName(cblWinFilelist.Items[i].Text) && File.Exists(winattachmentpath + "\\" + cblWinFilelist.Items[i].Text))
                        {
                            File.Delete(winattachmentpath + "\\" + cblWinFilelist.Items[i].Text);
                        }
                    }
                }
                winattachment = winattachment.TrimEnd('|');
            }
            // The win date uses the same 1900-1-1 empty marker that showbid skips when it reads
            // the row back.
            DateTime winbiddateend = Convert.ToDateTime("1900-1-1");
            if (!String.IsNullOrWhiteSpace(tbWinbiddateend.Text))
            {
                try
                {
                    winbiddateend = Convert.ToDateTime(tbWinbiddateend.Text.Trim());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('中标日期格式不正确。')</script>");
                    return;
                }
            }
            // The title is the only value required here; a blank one ends with an alert and
            // nothing is written.
            if (!String.IsNullOrWhiteSpace(bidnoticetitle))
            {
                // Every collected value goes into the update, plus the editor's id and name and a
                // fixed action text. A non-null strException is shown as-is and the user stays on
                // this page.
                trinfo = bidlistBLL.updateBidlist(lbAppiouid.Text, bidagent, contacts, bidagenttel, bidagentemail, bidnoticetitle, bidnoticeid, attachment, bidweb, biddatestar, bidopendate, winbidnoticeid, winbider, winbidprice, winattachment, winbiddateend, mg.mgid, mg.mgname, "补录编辑");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // A successful save moves on to the contract step for the same application id.
                Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }
        }

        //读取代理机构数据
        void showbidagent()
        {
            // The argument is empty here and is the selected company name in getbidagentinfo. Each
            // returned row becomes one list item showing its company column.
            dsinfo = bidagentBLL.selectBidagent("");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlBidagent.DataSource = dsinfo.ds;
            ddlBidagent.DataTextField = "company";
            ddlBidagent.DataBind();
            // The "无代理" item is appended after binding, so it follows every bound company.
            // getbidagentinfo recognizes it by that exact text and clears the contact boxes
            // instead of querying.
            ddlBidagent.Items.Add("无代理");
        }

        //获取代理机构具体资料
        void getbidagentinfo()
        {
            // For any other selection, all three contact boxes are overwritten from the first row
            // returned for that company. If no row matches, the boxes keep whatever they held.
            if (String.Equals(ddlBidagent.Text, "无代理"))
            {
                tbContacts.Text = "";
                tbBidagenttel.Text = "";
                tbBidagentemail.Text = "";
                return;
            }
            dsinfo = bidagentBLL.selectBidagent(ddlBidagent.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tbContacts.Text = dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString();
                tbBidagenttel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();
                tbBidagentemail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();
            }
        }

        //读取数据
        void showbid()
        {
            // Loads the bid row for lbAppiouid, creating it on the first visit, and copies its
            // columns into the form.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no bid row yet, one is inserted using the application's title and department,
            // with the current user recorded. It is then read back so the fill below works on the
            // stored row.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    String department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                    String title = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                    trinfo = bidlistBLL.insBidlist(lbAppiouid.Text, title, mg.mgid, mg.mgname, department);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    dsinfo = bidlistBLL.selectBidlist(lbAppiouid.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    // An id with neither a bid row nor an application row stops here, leaving the
                    // form unfilled.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                    return;
                }
            }
            // Every read below uses only the first row of the result.
            tbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
            // Department and agency are selected by matching the stored text against item text. A
            // stored value with no matching item leaves the list's current selection unchanged.
            ListItem LitDepartment = ddlDepartment.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["department"].ToString());
            if (LitDepartment != null)
            {
                ddlDepartment.SelectedIndex = ddlDepartment.Items.IndexOf(LitDepartment);
            }
            ListItem LitBidAgent = ddlBidagent.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["bidagent"].ToString());
            if (LitBidAgent != null)
            {
                ddlBidagent.SelectedIndex = ddlBidagent.Items.IndexOf(LitBidAgent);
            }

            // Stored contact values overwrite the boxes only when non-blank. If all three end up
            // blank, the check at the end fills them from the selected agency's record.
            if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString()))
            {
                tbContacts.Text = dsinfo.ds.Tables[0].Rows[0]["contacts"].ToString();
            }
            if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["bidagenttel"].ToString()))
            {
                tbBidagenttel.Text = dsinfo.ds.Tables[0].Rows[0]["bidagenttel"].ToString();
            }
            if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["bidagentemail"].ToString()))
            {
                tbBidagentemail.Text = dsinfo.ds.Tables[0].Rows[0]["bidagentemail"].ToString();
            }

            tbBidnoticeid.Text = dsinfo.ds.Tables[0].Rows[0]["bidnoticeid"].ToString();

            // Stored names are split on '|' and each is added already checked, so saving without
            // changes keeps them all. For "a.pdf|c.png" the list gets two checked items.
            cblFileList.Items.Clear();
            if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                this.lbFileNameList.Visible = true;
                String[] filelist = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                for (int f = 0; f < filelist.Length; f++)
                {
                    cblFileList.Items.Add(filelist[f]);
                    cblFileList.Items.FindByValue(filelist[f]).Selected = true;
                }
            }

            tbBidweb.Text = dsinfo.ds.Tables[0].Rows[0]["bidweb"].ToString();
            // A date is shown only when its text has at least four characters and does not start
            // with the 1900 marker. Text that Convert.ToDateTime cannot parse leaves the box blank
            // instead of failing the load.
            if (dsinfo.ds.Tables[0].Rows[0]["biddatestar"].ToString().Length >= 4 && dsinfo.ds.Tables[0].Rows[0]["biddatestar"].ToString().Substring(0, 4) != "1900")
            {
                try
                {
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

            // A blank stored price shows as 0, matching what btAddNotice_Click saves for a blank
            // box.
            if (String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString()))
            {
                tbWinbidprice.Text = "0";
            }
            else
            {
                tbWinbidprice.Text = dsinfo.ds.Tables[0].Rows[0]["winbidprice"].ToString();
            }

            // Win-bid attachments are listed the same way, each stored name added as a checked
            // item.
            cblWinFilelist.Items.Clear();
            if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString()))
            {
                this.lbFileNameList2.Visible = true;
                String[] winfilelist = dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split('|');
                for (int w = 0; w < winfilelist.Length; w++)
                {
                    cblWinFilelist.Items.Add(winfilelist[w]);
                    cblWinFilelist.Items.FindByValue(winfilelist[w]).Selected = true;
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

            // When the stored row left all three contacts blank, they come from the agency record,
            // or are cleared when the selection is "无代理".
            if (String.IsNullOrWhiteSpace(tbContacts.Text) && String.IsNullOrWhiteSpace(tbBidagenttel.Text) && String.IsNullOrWhiteSpace(tbBidagentemail.Text))
            {
                getbidagentinfo();
            }
        }

        protected void btUpload_Click(object sender, EventArgs e)
        {
            // Path.GetFileName keeps only the last segment of the name the browser sent.
            string filename = Path.GetFileName(FileUpload1.FileName);
            // publicBLL.Filename decides whether the name is accepted. A rejected name gets the
            // alert listing the permitted types, and nothing is saved.
            if (!publicBLL.Filename(filename))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>");
                return;
            }
            // The second-resolution timestamp prefix turns report.pdf into
            // yyyyMMddHHmmss_report.pdf, so uploads of one name made in different seconds become
            // separate files.
            string filenewname = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + filename;
            String filepath = lspub.filemappath() + "cg/bid";
            // The folder is created on first upload; btAddNotice_Click skips its attachment loop
            // while this folder is missing.
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            string fileUrl = filepath + "\\" + filenewname;

            // The file is on disk as soon as it is uploaded, but only a later save records its
            // name in the bid row. Unchecking it before saving deletes it again.
            FileUpload1.SaveAs(fileUrl);
            cblFileList.Items.Add(filenewname);
            cblFileList.Items.FindByValue(filenewname).Selected = true;
            this.lbFileNameList.Visible = true;
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            // Only request-validation failures are handled: the user sees a message with a back
            // link, and the error is cleared so it goes no further. Any other error is left as it
            // was.
            Exception ex = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
                return;
            }
        }

        protected void btUpload2_Click(object sender, EventArgs e)
        {
            // Same steps as btUpload_Click, with FileUpload2, the cg/winbid folder and the win-bid
            // list.
            string filename = Path.GetFileName(FileUpload2.FileName);
            if (!publicBLL.Filename(filename))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>");
                return;
            }
            string filenewname = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + filename;
            String filepath = lspub.filemappath() + "cg/winbid";
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            string fileUrl = filepath + "\\" + filenewname;

            FileUpload2.SaveAs(fileUrl);
            cblWinFilelist.Items.Add(filenewname);
            cblWinFilelist.Items.FindByValue(filenewname).Selected = true;
            this.lbFileNameList2.Visible = true;
        }

        private static bool IsPlainFileName(String name)
        {
            // A name passes only if it is non-blank, has none of the characters
            // Path.GetInvalidFileNameChars returns (on Windows these include both slash
            // characters), and is not . or .. itself. For example, "a.pdf" passes and "..\x.pdf"
            // fails.
            return !String.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
        }

        //修改集采机构后，带出相应数据
        protected void ddlBidagent_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the agency overwrites the three contact boxes with that agency's record,
            // discarding anything typed into them.
            getbidagentinfo();
        }

        //添加新的集采机构
        protected void btAddBidAgent_Click(object sender, EventArgs e)
        {
            // Leaving for the agency form drops unsaved edits on this page, while files already
            // uploaded stay on disk.
            Response.Redirect("BidAgentAdd.aspx");
        }

    }
}
