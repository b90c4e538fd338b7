/*
 * Review page for pending edits to stored equipment records, usable by users whose checker grade
 * is 审核人 or 审批人. Page_Load loads the session user and checks the grade, making plZong visible only
 * for those grades. It fills the grid on the first request. gvshow lists edits by status and page
 * number from the query string and adds pager links past 20 rows. btChecked_Click re-checks the
 * grade and applies approval or rejection with a reason to each ticked row. An approved category
 * change first moves its picture files from the old category folders to the new ones, and
 * movePicsBack undoes those moves after a name clash or a failed move. The grid is rebuilt at the
 * end.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS;
using System.IO;

namespace Web.sb.show
{
    public class storageedit_check : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Panel plZong;
        protected Label lbMessage;
        protected GridView GridView1;
        protected HtmlTableCell allowpage;
        protected HtmlTable tb_checdedmore;
        protected RadioButtonList rblAudited_more;
        protected Label lbNochecktext;
        protected TextBox tbNoChecktext;
        protected Button btCheck;

        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        private SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        private SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private lspublic lspub = new lspublic();
        /// <summary>
        /// strAudited is the status filter inside gvshow and the review result text inside
        /// btChecked_Click; strPageName is the target of the pager links.
        /// </summary>
        private string strAudited = "", strPageName = "storageedit_check.aspx";
        private int nPage;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The grade check runs on every request, postbacks included; plZong is only ever set
            // visible here, so for other users it keeps its markup setting.
            dsinfo = sb_systemBLL.select_checkergrade(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('您没有审核权限。')</script>");
            }
            else
            {
                // Only the first returned row's checkergrade decides access.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows[0]["checkergrade"].ToString() == "审核人" || dsinfo.ds.Tables[0].Rows[0]["checkergrade"].ToString() == "审批人")
                    {
                        plZong.Visible = true;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('您没有审核权限。')</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('您没有审核权限。')</script>");
                }
            }
            // The grid is filled only on the first request; later requests rely on the handlers
            // calling gvshow.
            if (!Page.IsPostBack)
            {
                gvshow();
            }
        }


        #region 显示设备待审核表
        private void gvshow()
        {

            strAudited = "未审核";
            // Convert.ToInt32 turns a missing page parameter into 0, so a plain visit lists 未审核
            // records; with a page above 0, the status comes from the audited parameter instead.
            nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());
            if (nPage > 0)
            {
                // The audited value is URL-decoded twice before use as the filter.
                strAudited = Server.UrlDecode(Server.UrlDecode(Request.QueryString["audited"]));
            }

            dsinfo = storageBLL.selectStorageedit(strAudited, nPage);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                // Pager links are built only when the total exceeds the page size of 20. The extra
                // query text carries the encoded status so later pages keep the same filter. For
                // example, 45 rows with nPage 0 passes 45, 20 and 0 to AllowpageList.
                if (dsinfo.dsrowscount > 20)
                {
                    allowpage.InnerHtml = "";
                    GARTATRO.Model.allowpaging allowmodel = Allowpages.AllowpageList(dsinfo.dsrowscount, 20, nPage, strPageName, "audited=" + Server.UrlEncode(strAudited) + "&");
                    allowpage.InnerHtml = allowmodel.strHtml;
                }
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // The batch review table appears only when at least one row is listed.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
            
        }
        #region 全选
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox CheckBox2 sets every row's CheckBox1 to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                   ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        #endregion

        protected void btChecked_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The grade is checked again on the server because this handler acts on data, whatever
            // the panel's visibility.
            if (!hasCheckergrade())
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('您没有审核权限。')</script>");
                return;
            }
            strAudited = "审核通过";
            // A rejection needs a non-blank reason, and the stored result becomes the selected
            // value, then ，原因是：, then the trimmed reason; any other selection records 审核通过.
            if (rblAudited_more.SelectedValue == "审核未通过")
            {                
                if (string.IsNullOrWhiteSpace(tbNoChecktext.Text))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                     "<script>alert('请填写审核未通过原因。')</script>");
                    return;
                }
                strAudited = rblAudited_more.SelectedValue + "，原因是：" + tbNoChecktext.Text.Trim();
            }
            for (int i = 0; i < this.GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // Pictures move only for an approved edit whose field in cell 4 is 设备类别; cell
                    // 2 is the device number, cell 5 the old category and cell 6 the new one.
                    if (GridView1.Rows[i].Cells[4].Text.Trim() == "设备类别" && strAudited == "审核通过")
                    {
                        dsinfo = storageBLL.select_storage_Devicenumber(GridView1.Rows[i].Cells[2].Text.Trim());
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // picurl is a '|' separated list of file names; "a.jpg|b.jpg" gives two
                        // names, each moved from pic and pics under the old category number into
                        // the same folders under the new one.
                        if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["picurl"].ToString()))
                        {
                            string[] picurlstr = dsinfo.ds.Tables[0].Rows[0]["picurl"].ToString().Trim().Split('|');
                            //原类别
                            dsinfo = sb_systemBLL.selectCategories(GridView1.Rows[i].Cells[5].Text.Trim());
                            if (dsinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                    "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            string strnumber1 = dsinfo.ds.Tables[0].Rows[0]["number"].ToString();
                            //新类别
                            dsinfo = sb_systemBLL.selectCategories(GridView1.Rows[i].Cells[6].Text.Trim());
                            if (dsinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                    "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            string strnumber = dsinfo.ds.Tables[0].Rows[0]["number"].ToString();

                            // Folder paths are built from the filemappath root plus the category
                            // number, one pair for the pic folder and one for the pics folder.
                            string strold = lspub.filemappath() + "sb\\pic\\" + strnumber1 + "\\";
                            string strolds = lspub.filemappath() + "sb\\pics\\" + strnumber1 + "\\";

                            string strnew = lspub.filemappath() + "sb\\pic\\" + strnumber + "\\";
                            string strnews = lspub.filemappath() + "sb\\pics\\" + strnumber + "\\";

                            // Missing target folders are created so the moves below have a
                            // destination.
                            if (!Directory.Exists(strnew))
                            {
                                Directory.CreateDirectory(strnew);
                            }
                            if (!Directory.Exists(strnews))
                            {
                                Directory.CreateDirectory(strnews);
                            }

                            #region 子循环
                            for (int nPic = 0; nPic < picurlstr.Length; nPic++)
                            {
                                try
                                {
                                    // The clash check runs before file nPic is moved, so the
                                    // rollback covers only indexes 0 to nPic - 1; a clash at the
                                    // third name (nPic 2) moves the first two back.
                                    if (File.Exists(strnew + picurlstr[nPic]) || File.Exists(strnews + picurlstr[nPic]))
                                    {
                                        Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                    "<script>alert('新类别中存在同名设备图片，请先修改设备图片后再修改设备类别。')</script>");                                        
                                        movePicsBack(picurlstr, nPic - 1, strold, strolds, strnew, strnews);
                                        return;
                                    }
                                    // If the second move fails after the first succeeded, the
                                    // catch rolls back through nPic inclusive, returning that
                                    // half-moved picture as well.
                                    File.Move(strold + picurlstr[nPic], strnew + picurlstr[nPic]);
                                    File.Move(strolds + picurlstr[nPic], strnews + picurlstr[nPic]);
                                }
                                catch
                                {
                                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                    "<script>alert('转移文件异常。')</script>");
                                    // An alert and a return stop the whole batch, so this row and
                                    // any later ticked rows are not updated; earlier rows already
                                    // updated stay as they are.
                                    movePicsBack(picurlstr, nPic, strold, strolds, strnew, strnews);
                                    return;
                                }
                            }
                            #endregion

                        }
                    }
                    // Every ticked row reaches this update, with or without picture moves; hidden
                    // cell 1 supplies the record id alongside the device number, field, new value,
                    // result text and the reviewer's id and name.
                    storageBLL.updateStorageedit(GridView1.Rows[i].Cells[2].Text.Trim(), GridView1.Rows[i].Cells[4].Text.Trim(), GridView1.Rows[i].Cells[6].Text.Trim(),
                       strAudited, mg.mgid, mg.mgname, GridView1.Rows[i].Cells[1].Text.Trim());
                }
            }
            gvshow();
        }
        #endregion


        /// <summary>
        /// Moves pictures 0 through nCount back, bounded by the array length, so nCount of -1 moves
        /// nothing. Each file goes back only if it exists in the new folder and not in the old one,
        /// so no old file is overwritten. Errors are swallowed so the remaining files are still
        /// tried.
        /// </summary>
        private void movePicsBack(string[] picurlstr, int nCount, string strold, string strolds, string strnew, string strnews)
        {
            for (int nBack = 0; nBack <= nCount && nBack < picurlstr.Length; nBack++)
            {
                try
                {
                    if (File.Exists(strnew + picurlstr[nBack]) && !File.Exists(strold + picurlstr[nBack]))
                    {
                        File.Move(strnew + picurlstr[nBack], strold + picurlstr[nBack]);
                    }
                    if (File.Exists(strnews + picurlstr[nBack]) && !File.Exists(strolds + picurlstr[nBack]))
                    {
                        File.Move(strnews + picurlstr[nBack], strolds + picurlstr[nBack]);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns false when the lookup reports an exception or finds no row; otherwise only the
        /// first row's grade is compared.
        /// </summary>
        private bool hasCheckergrade()
        {
            GARTATRO.Model.datasetinfo gradeinfo = sb_systemBLL.select_checkergrade(mg.mgid);
            if (gradeinfo.strException != null || gradeinfo.ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            string grade = gradeinfo.ds.Tables[0].Rows[0]["checkergrade"].ToString();
            return grade == "审核人" || grade == "审批人";
        }

        #region 隐藏ID
        /// <summary>
        /// 隐藏ID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 holds the record id passed to updateStorageedit; it is hidden in every row,
            // header included.
            e.Row.Cells[1].Visible = false;
        }
        #endregion

        protected void rblAudited_more_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The reason label and box are hidden only for the value 通过 and shown for every other
            // selection.
            if (rblAudited_more.SelectedValue == "通过")
            {
                lbNochecktext.Visible = false;
                tbNoChecktext.Visible = false;
            }
            else
            {
                lbNochecktext.Visible = true;
                tbNoChecktext.Visible = true;
            }
        }
    }

}
