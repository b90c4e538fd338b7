/*
 * Lists storage-edit records for review, 20 per page, filtered by review status, and lets a super
 * administrator approve or reject the checked rows in one batch. Page_Load checks the session and
 * rank, then gvshow queries and binds the grid on first load. btChecked_Click walks the checked
 * rows, moves or deletes image files for rows whose cell 4 is "设备图片", records each row's result
 * through updateStorageedit, and calls gvshow again to refresh the list. The strAudited and dsinfo
 * fields are shared by both paths and overwritten by each.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin // Web.sb.admin
{
    ///<summary>
    ///异动-异动审核操作
    ///1、审核通过时替换设备图片，审核未通过时删除新图片；
    ///2、审核要记录审核人，审核未通过需填写原因；
    ///</summary>
    public class login_storageedit_check : System.Web.UI.Page
    {
        #region 控件
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbMessage;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected System.Web.UI.HtmlControls.HtmlTable tb_checdedmore;
        protected System.Web.UI.WebControls.RadioButtonList rblAudited_more;
        protected System.Web.UI.WebControls.Label lbNochecktext;
        protected System.Web.UI.WebControls.TextBox tbNoChecktext;
        protected System.Web.UI.WebControls.Button btCheck;
        #endregion

        #region 类、变量
        /// <summary>
        /// Reused for the list query and for each per-row lookup during batch review, so it holds
        /// only the last result.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        SB.BLL.SB_Storage storageBLL=new SB.BLL.SB_Storage();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        /// <summary>
        /// Holds the status filter inside gvshow and the review result inside btChecked_Click;
        /// gvshow resets it after every batch.
        /// </summary>
        string strAudited = "";
        int nPage;
        string strPageName = "login_storageedit_check.aspx";
        #endregion

        #region 初始化、显示设备查询
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 初始化显示
            //检查管理员是否登录
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the cast below is not reached
                // without a session.
                Response.Redirect("/admin/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员"))
            {
                // Users without the super-administrator rank get an alert and their parent frame
                // is sent to the main page; Response.End stops any further processing.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                gvshow();
            }
            #endregion
        }
        //主显示
        private void gvshow()
        {
           strAudited = "未审核";
            // With no page parameter the string is null and converts to 0, so the default filter
            // "未审核" is kept.
            nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());
            if (nPage > 0)
            {
                // Pager links carry the filter URL-encoded in the query string, so any page above
                // 0 reads it back, decoding twice.
                strAudited = Server.UrlDecode(Server.UrlDecode(Request.QueryString["audited"]));
            } 

            //按条件查询
                dsinfo = storageBLL.selectStorageedit(strAudited, nPage);
                if (dsinfo.strException != null)
                {
                    // On a query error the grid is left unbound and the pager untouched.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                //输出分页
            if (dsinfo.dsrowscount > 20)
            {
                allowpage.InnerHtml = "";
                // The pager gets the row count, 20 rows per page, the current page, this page's
                // name and an "audited=" prefix, so its links keep the current filter.
                GARTATRO.Model.allowpaging ap = Allowpages.AllowpageList(dsinfo.dsrowscount,20 , nPage, strPageName, "audited=" + Server.UrlEncode(strAudited) + "&");
                allowpage.InnerHtml = ap.strHtml;
            }
            //输出GridView
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // The batch review panel appears only when the bound page has rows.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }
        #endregion

        #region 功能实现函数（全选、批量审核）
        //全选与全不选
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row's CheckBox1 to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        #region 审核通过与批量审核
        //审核通过与批量审核
        protected void btChecked_Click(object sender, EventArgs e)
        {
            // Postbacks re-check the session because the button can fire after it has expired.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            strAudited = "审核通过";
            // A rejection needs a reason; the stored result then reads "审核未通过，原因是：" plus the
            // trimmed reason, so only an approval equals exactly "审核通过" below.
            if (rblAudited_more.SelectedValue == "审核未通过")
            {
                if (string.IsNullOrWhiteSpace(tbNoChecktext.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写审核未通过原因。')</script>");
                    return;
                }
                strAudited = rblAudited_more.SelectedValue + "，原因是：" + tbNoChecktext.Text.Trim();
            }

            //for循环实现批量  
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                //true选中，进行一下操作
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    string newurl = "";
                    //如果是图片，则拷贝图片
                    if (GridView1.Rows[i].Cells[4].Text.Trim() == "设备图片")
                    {
                        // Cell 1 holds the record id used to fetch the edit's old and new image
                        // names.
                        dsinfo = storageBLL.selectStorageedit_id(GridView1.Rows[i].Cells[1].Text.Trim());
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            // Returning here leaves rows before this one already updated and skips
                            // the grid refresh.
                            return; 
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            if (strAudited == "审核通过")
                            {
                                // Records already marked "审核通过" are skipped, so approving them
                                // again does not delete or move files twice.
                                if (!string.Equals(dsinfo.ds.Tables[0].Rows[0]["checked"].ToString().Trim(), "审核通过", StringComparison.Ordinal))
                                {
                                    //删除原图片
                                    string pathold = lspub.filemappath() + "sb\\s\\" + dsinfo.ds.Tables[0].Rows[0]["projectcontentold"].ToString().Trim();
                                    // Both the small (sb\s) and large (sb\l) copies of the old
                                    // image are removed.
                                    string patholdl = lspub.filemappath() + "sb\\l\\" + dsinfo.ds.Tables[0].Rows[0]["projectcontentold"].ToString().Trim();
                                    if (System.IO.File.Exists(pathold))
                                    {
                                        System.IO.File.Delete(pathold);
                                    }
                                    if (System.IO.File.Exists(patholdl))
                                    {
                                        System.IO.File.Delete(patholdl);
                                    }

                                    //移动新图片
                                    string pathnew = lspub.filemappath() + "sb\\s\\" + dsinfo.ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();
                                    string pathnewl = lspub.filemappath() + "sb\\l\\" + dsinfo.ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();
                                     // Drops the character just before the last '_' or '.'; for
                                     // "pic1n.jpg" the '.' is at index 5, so index 4 is removed,
                                     // giving "pic1.jpg". A name with neither character, or with
                                     // one at index 0, makes Remove throw.
                                     newurl = dsinfo.ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim().Remove(dsinfo.ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim().LastIndexOfAny("_.".ToCharArray())-1,1);
                                    if (System.IO.File.Exists(pathnew))
                                    {
                                        System.IO.FileInfo file = new System.IO.FileInfo(pathnew);
                                        // FileInfo.MoveTo renames the new image to newurl in the
                                        // same folder and throws if that name already exists.
                                        file.MoveTo( lspub.filemappath() + "sb\\s\\" + newurl);
                                    }
                                    if (System.IO.File.Exists(pathnewl))
                                    {
                                        System.IO.FileInfo file = new System.IO.FileInfo(pathnewl);
                                        file.MoveTo( lspub.filemappath() + "sb\\l\\" + newurl);
                                    }
                                }
                            }
                            else
                            {
                                //删除新图片
                                string pathnew = lspub.filemappath() + "sb\\s\\" + dsinfo.ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();
                                // A rejection deletes both copies of the new image and leaves the
                                // old one in place.
                                string pathnewl = lspub.filemappath() + "sb\\l\\" + dsinfo.ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();
                                if (System.IO.File.Exists(pathnew))
                                {
                                    System.IO.File.Delete(pathnew);
                                }
                                if (System.IO.File.Exists(pathnewl))
                                {
                                    System.IO.File.Delete(pathnewl);
                                }  

                            }
                            
                        }
                    }
                    // 审核过程
                    storageBLL.updateStorageedit(
                        GridView1.Rows[i].Cells[2].Text.Trim(),
                        GridView1.Rows[i].Cells[4].Text.Trim(),
                        newurl,
                        strAudited,
                        mg.mgid,
                        mg.mgname,
                        GridView1.Rows[i].Cells[1].Text.Trim());
                }
            }

            // Re-binds the grid with the query-string filter, so approved or rejected rows drop
            // out of the "未审核" list.
            gvshow();
        }
        #endregion

        #endregion

        #region 广大GridView功能（gridview首行创建时隐藏checkId、隐藏数据绑定行为）
        //当首行（除分页）创建时，隐藏	
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {

            // Hides the id column on every created row, header included.
            e.Row.Cells[1].Visible = false;
        }
        #endregion

        #region 审核不通过下拉框事件
        protected void rblAudited_more_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The reason label and box are shown for any selection other than "通过".
            if (rblAudited_more.SelectedValue== "通过")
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
        #endregion
    }
}
