/*
 * Backs an admin settings page for login: on first load it runs a verification check, shows the
 * licence line, then fills the settings form (viewinfo) and the allowed-IP grid (viewIP). Every
 * handler that writes to the database first calls isSuperAdmin, then goes through the LS_System
 * business object and reloads the view it changed. IP addresses are stored as single Int64 values,
 * with the four parts packed into three-digit decimal blocks, and viewinfo undoes the same
 * packing. Saving the general settings can also move or rename an upload folder on disk before the
 * database row is updated.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace Web.admin
{
    public partial class login_systemset : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer objects; each request builds a new page instance, and so new objects.
        /// </summary>
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        GARTATRO.BLL.LS_System systemBLL = new GARTATRO.BLL.LS_System();
        GARTATRO.BLL.LS_OA01 OA01BLL = new GARTATRO.BLL.LS_OA01();
        /// <summary>
        /// Shared result holder: viewIP, viewinfo and btxiugai_Click each overwrite it, so it only
        /// holds the latest call's result.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Holds the session value once isSuperAdmin has cast it.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Style choices as index strings. btxiugai_Click fills them from SelectedIndex, which is
        /// "-1" when nothing is picked, and viewinfo fills them from the stored row.
        /// </summary>
        string strDefaultStyle_l = "";
        string strDefaultStyle_w = "";
        /// <summary>
        /// Packed start and end of the allowed-IP range being added. They start at 0 on every
        /// request because fields are not kept across postbacks.
        /// </summary>
        Int64 nIPstar = 0;
        Int64 nIPend = 0;
        /// <summary>
        /// Packed start and end of the range that btIc_Click saves and viewinfo shows.
        /// </summary>
        Int64 nIcStar = 0;
        Int64 nIcEnd = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The checks and form filling run only on the first GET. On postbacks the controls
            // keep their values through view state, so the handlers read what the user typed.
            if (!Page.IsPostBack)
            {

                // Loads the record whose fields drive the verification, the licence label and the
                // IC section.
                GARTATRO.Model.ls_OA01info model = OA01BLL.OA01yrfjkyrddeyg59();
                // Any value other than the fixed string stops the page.
                if (model.strstaffnum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('软件正版验证错误，请退出。')</script>");
                    // Server.Transfer ends this request's processing, so nothing below it runs.
                    Server.Transfer("/share/quit.htm");
                }
                // A blank company is treated as a failed check; see the else branch.
                if (!string.IsNullOrWhiteSpace(model.company))
                {
                    string lbinfo;

                    // A staff count of exactly "10" shows the trial text and skips the end date.
                    // Any other count shows the company line, with "long term" when enddate is
                    // blank.
                    if (model.staffnum=="10")
                    {
                        lbinfo = "此软件为试用版； 最大员工数：" + model.staffnum;
                    }
                    else
                    {
                        string datetip = "；使用期限：长期";
                        if (!string.IsNullOrWhiteSpace(model.enddate))
                        {
                            datetip = "；使用期限：" + model.enddate;
                        }

                        lbinfo ="此软件授权给" + model.company + "使用；最大员工数：" + model.staffnum + datetip;
                    }
                    
                    // The version number comes from a separate call. model.Ver only toggles the IC
                    // section.
                    GARTATRO.Model.ls_OA01info versionmodel = publicBLL.lsOA01_Ver();
                    lbCompany.Text = lbinfo + "；软件版本号：" + versionmodel.Ver;

                    // Only a Ver of "ic" shows the IC range table that btIc_Click saves.
                    if (model.Ver == "ic")
                    {
                        tbIC.Visible = true;
                    }
                    else
                    {
                        tbIC.Visible = false;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('软件正版验证错误，请退出。')</script>");
                    Server.Transfer("/share/quit.htm");
                }
                // viewinfo runs before viewIP. Both reuse dsinfo, so the grid is bound from its
                // own fresh query.
                viewinfo();
                viewIP();
                lbxieyi.Visible = true;
            }
        }
        /// <summary>
        /// Binds the allowed-IP list to GridView1. On a query error it returns without a message
        /// and leaves the grid as it was.
        /// </summary>
        private void viewIP()
        {
            dsinfo = systemBLL.selectiplist();
            if (dsinfo.strException != null)
            {
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// 未登录时转到登录页；不是超级管理员时提示并返回 false。
        /// </summary>
        private bool isSuperAdmin()
        {
            // Response.Redirect with one argument ends the response, so the cast below only runs
            // when a session value is present.
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The rank is matched by substring, so any rank text that contains the phrase passes.
            if (!mg.mgrank.Contains("超级管理员"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return false;
            }
            return true;
        }
        protected void btIPAdd_Click(object sender, EventArgs e)
        {
            if (!isSuperAdmin()) return;
            // An empty box splits into one part, so it counts as not entered.
            string[] myIp = tbIPStar.Text.Trim().Split('.');
            if (myIp.Length == 4)//判断ip地址时候为true 
            {
                try
                {
                    nIPstar = Convert.ToInt64(myIp[0]) * 1000000000 + Convert.ToInt64(myIp[1]) * 1000000 + Convert.ToInt64(myIp[2]) * 1000 + Convert.ToInt64(myIp[3]);
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('填写的IP有误。')</script>");
                    return;
                }
            }

            string[] myIpEnd = tbIPEnd.Text.Trim().Split('.');
            if (myIpEnd.Length == 4)//判断ip地址时候为true 
            {
                try
                {
                    nIPend = Convert.ToInt64(myIpEnd[0]) * 1000000000 + Convert.ToInt64(myIpEnd[1]) * 1000000 + Convert.ToInt64(myIpEnd[2]) * 1000 + Convert.ToInt64(myIpEnd[3]);
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('填写的IP有误。')</script>");
                    return;
                }
            }

            // Neither box had four parts, so there is nothing to save.
            if (myIp.Length != 4 && myIpEnd.Length != 4)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('填写的IP有误。')</script>");
                return;
            }
            if (myIp.Length == 4 && myIpEnd.Length != 4)
            {
                nIPend = nIPstar;
            }
            else if (myIp.Length != 4 && myIpEnd.Length == 4)
            {
                nIPstar = nIPend;
            }
            // The boxes are cleared and the grid is reloaded whatever the insert returns.
            trinfo = systemBLL.insIP(nIPstar.ToString(), nIPend.ToString());
            tbIPStar.Text = "";
            tbIPEnd.Text = "";
            viewIP();
        }

        /// <summary>
        /// Deletes the record whose id is in the row's first cell. RowCreated hides that cell, but
        /// its text is still read here. The grid is reloaded after a success or a zero-row result,
        /// but not after an error.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!isSuperAdmin()) return;
            trinfo = systemBLL.delIPid(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A zero row count shows no message; the grid is still reloaded below.
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");

            }
            viewIP();

        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the current background in the page-level JavaScript variable c so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row type, header and footer included, so the first column stays
            // hidden throughout.
            e.Row.Cells[0].Visible = false;
        }
        /// <summary>
        /// Replaces share\login3\logo.png under the site root with the uploaded file. Because the
        /// name is fixed, each upload overwrites the last one.
        /// </summary>
        protected void updateLogo_Click(object sender, EventArgs e)
        {
            string filename = FileUpload1.FileName;
            // With no file chosen, FileName is empty and LastIndexOf returns -1. The check is then
            // skipped, so the HasFile alert below is shown instead. Only the text after the last
            // dot is compared, lowercased, so .PNG also passes.
            int index = filename.LastIndexOf(".");
            if (index >= 0)
            {
                if (!string.Equals(filename.Substring(index).ToLower(), ".png", StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传png类型的文件。')</script>");
                    return;
                }
            }
            if (!FileUpload1.HasFile)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择要上传的文件。')</script>");
                return;
            }
            string filepath = HttpContext.Current.Server.MapPath("\\") + "share\\login3\\logo.png";
            // The old file is deleted before SaveAs writes the new one at the same path.
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileUpload1.SaveAs(filepath);
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('LOGO图片上传成功。')</script>");
        }

        /// <summary>
        /// Same flow as updateLogo_Click, for a .jpg saved as share\login3\bpic.jpg.
        /// </summary>
        protected void updatebg_Click(object sender, EventArgs e)
        {
            string filename = FileUpload2.FileName;
            int index = filename.LastIndexOf(".");
            if (index >= 0)
            {
                if (!string.Equals(filename.Substring(index).ToLower(), ".jpg", StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传jpg类型的文件。')</script>");
                    return;
                }
            }
            if (!FileUpload2.HasFile)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择要上传的文件。')</script>");
                return;
            }
            string filepath = HttpContext.Current.Server.MapPath("\\") + "share\\login3\\bpic.jpg";
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileUpload2.SaveAs(filepath);
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('背景图片上传成功。')</script>");
        }
        /// <summary>
        /// Saves the general settings. When cbDir is checked and the name in tbDir differs from the
        /// stored yanzheng value, the folder on disk is moved first. Any failed or blocked move
        /// returns before the database is touched. If the source folder does not exist, nothing is
        /// moved and the save still runs. With cbDir unchecked, the new name is saved without
        /// moving anything.
        /// </summary>
        protected void btxiugai_Click(object sender, EventArgs e)
        {
            if (!isSuperAdmin()) return;

            string sDepartment = tbDepartment.Text.Trim();
            string sTel = tbTel.Text.Trim();
            string sEmail = tbEmail.Text.Trim();
            string sBeian = tbBeian.Text.Trim();
            string sPasswordTest = tbPasswordTest.Text.Trim();
            string sPsdGrade = rblPsdGrade.SelectedValue;
            string sStaffLoginNum = tbStaffLoginNum.Text.Trim();
            string sManagerLoginNum = tbManagerLoginNum.Text.Trim();
            string sDir = tbDir.Text.Trim();
            // SelectedIndex is stored rather than the item value; viewinfo maps 0-3 back to items.
            strDefaultStyle_w = (rblDefaultStyle_w.SelectedIndex).ToString();
            strDefaultStyle_l = (rblDefaultStyle_l.SelectedIndex).ToString();
            if (cbDir.Checked)
            {
                dsinfo = systemBLL.selectInformation();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // With no settings row there is nothing to compare against, so the move is skipped
                // and the update still runs.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (sDir != dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString())
                    {
                        //sDir是新设置的，存在到yanzheng，dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString()是旧设置

                        string filepath = HttpContext.Current.Server.MapPath("\\") + "upload";
                        // Current upload folder path with its last character removed. The code
                        // below takes its parent to end at the last backslash.
                        string filemappath30 = lspub.filemappath();
                        string filemappath = filemappath30.Substring(0, filemappath30.Length - 1);

                        if (string.IsNullOrWhiteSpace(sDir) || sDir == "upload")
                        {
                            //本次设置无效，默认目录为upload。

                            if (Directory.Exists(filemappath))
                            {
                                if (!Directory.Exists(filepath))
                                {
                                    try
                                    {
                                        Directory.Move(filemappath, filepath);
                                    }
                                    catch
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件夹设置失败，您可能没有操作权限')</script>");
                                        return;
                                    }
                                }
                                else
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经存在upload文件夹,无法移动数据。')</script>");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString()) || dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString() == "upload")
                            {
                                //原数据库目录有误，尝试修改目录为设置的目录
                                if (Directory.Exists(filepath))
                                {
                                    string myfilemappath = HttpContext.Current.Server.MapPath("\\");
                                    // Drops the trailing backslash of MapPath so that LastIndexOf
                                    // finds the parent. Example: D:\web\site\ becomes D:\web\site,
                                    // whose parent is D:\web, so the target is D:\web\<sDir>.
                                    string myfilemappath30 = myfilemappath.Substring(0, myfilemappath.Length - 1);
                                    if (!Directory.Exists(myfilemappath30.Substring(0, myfilemappath30.LastIndexOf("\\")) + "\\" + sDir))
                                    {

                                        try
                                        {
                                            Directory.Move(filepath, myfilemappath30.Substring(0, myfilemappath30.LastIndexOf("\\")) + "\\" + sDir);
                                            
                                        }
                                        catch
                                        {
                                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件夹设置失败，您可能没有操作权限')</script>");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经存在同名文件夹，无法移动数据。')</script>");
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                //将旧文件夹改名为新设置的文件夹
                                if (Directory.Exists(filemappath))
                                {
                                    // Case 3: the current folder is renamed within its own parent,
                                    // for example D:\web\old to D:\web\new. An existing target
                                    // blocks the rename.
                                    if (!Directory.Exists(filemappath.Substring(0, filemappath.LastIndexOf("\\")) + "\\" + sDir))
                                    {
                                        try
                                        {
                                            Directory.Move(filemappath, filemappath.Substring(0, filemappath.LastIndexOf("\\")) + "\\" + sDir);
                                        }
                                        catch
                                        {
                                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件夹设置失败，您可能没有操作权限')</script>");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经存在同名文件夹，无法改名。')</script>");
                                        return;
                                    }
                                }
                            }
                        }




                    }
                }
            }
            // This thirteen-argument overload gets empty strings in two positions. The IC range is
            // saved separately by btIc_Click's two-argument call.
            trinfo = systemBLL.updateinformation(sDepartment, sTel, sEmail, sBeian, sPasswordTest, sStaffLoginNum, sManagerLoginNum, sDir, strDefaultStyle_w, strDefaultStyle_l, "", "",sPsdGrade);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                return;
            }
            // Only a positive row count reloads the form. Zero rows shows the failure alert and
            // keeps the typed values.
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功')</script>");
                viewinfo();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
            }


        }
        /// <summary>
        /// Fills the settings form from the first row of selectInformation. With no row, the boxes
        /// are left unfilled and btxiugai's visibility is not changed here.
        /// </summary>
        private void viewinfo()
        {
            dsinfo = systemBLL.selectInformation();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                btxiugai.Visible = true;
                tbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                tbTel.Text = dsinfo.ds.Tables[0].Rows[0]["tel"].ToString();
                tbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["email"].ToString();
                tbBeian.Text = dsinfo.ds.Tables[0].Rows[0]["beian"].ToString();
                tbPasswordTest.Text = dsinfo.ds.Tables[0].Rows[0]["logerrnum"].ToString();
                tbStaffLoginNum.Text = dsinfo.ds.Tables[0].Rows[0]["stafflognum"].ToString();
                tbManagerLoginNum.Text = dsinfo.ds.Tables[0].Rows[0]["managerlognum"].ToString();
                tbDir.Text = dsinfo.ds.Tables[0].Rows[0]["yanzheng"].ToString();
                string psdgrade = dsinfo.ds.Tables[0].Rows[0]["passwordstrength"].ToString();
                // Stored strengths 2, 3 and 4 select items 1, 2 and 3. Any other value, including
                // blank, selects item 0.
                switch (psdgrade)
                {
                    case "2":
                        rblPsdGrade.Items[1].Selected = true;
                        break;
                    case "3":
                        rblPsdGrade.Items[2].Selected = true;
                        break;
                    case "4":
                        rblPsdGrade.Items[3].Selected = true;
                        break;
                    default:
                        rblPsdGrade.Items[0].Selected = true;
                        break;
                }
                strDefaultStyle_w = dsinfo.ds.Tables[0].Rows[0]["defaultstyle_w"].ToString();
                // Values 0-3 pick the matching item; any other value, such as "-1", changes no
                // selection.
                switch (strDefaultStyle_w)
                {
                    case "0":
                        rblDefaultStyle_w.Items[0].Selected = true;
                        break;
                    case "1":
                        rblDefaultStyle_w.Items[1].Selected = true;
                        break;
                    case "2":
                        rblDefaultStyle_w.Items[2].Selected = true;
                        break;
                    case "3":
                        rblDefaultStyle_w.Items[3].Selected = true;
                        break;

                }
                strDefaultStyle_l = dsinfo.ds.Tables[0].Rows[0]["defaultstyle_l"].ToString();
                switch (strDefaultStyle_l)
                {
                    case "0":
                        rblDefaultStyle_l.Items[0].Selected = true;
                        break;
                    case "1":
                        rblDefaultStyle_l.Items[1].Selected = true;
                        break;
                    case "2":
                        rblDefaultStyle_l.Items[2].Selected = true;
                        break;
                    case "3":
                        rblDefaultStyle_l.Items[3].Selected = true;
                        break;
                }
                // The range is shown only when both ends are stored.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["icclientstar"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["icclientend"].ToString()))
                {
                    try
                    {
                        nIcStar = Convert.ToInt64(dsinfo.ds.Tables[0].Rows[0]["icclientstar"].ToString().Trim());
                        nIcEnd = Convert.ToInt64(dsinfo.ds.Tables[0].Rows[0]["icclientend"].ToString().Trim());
                    }
                    catch
                    {
                        // After a parse error the boxes are still filled, from whatever nIcStar
                        // and nIcEnd hold at that point.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('读取起止IP有误。')</script>");
                    }
                    // Unpacks the packed form. With 192168001020: / 10^9 gives 192; % 10^9 gives
                    // 168001020, and / 10^6 gives 168; % 10^6 gives 1020, and / 1000 gives 1; %
                    // 1000 gives 20.
                    tbIcstar1.Text = (nIcStar / 1000000000).ToString();
                    tbIcstar2.Text = ((nIcStar % 1000000000) / 1000000).ToString();
                    tbIcstar3.Text = ((nIcStar % 1000000) / 1000).ToString();
                    tbIcstar4.Text = (nIcStar % 1000).ToString();
                    tbIcend1.Text = (nIcEnd / 1000000000).ToString();
                    tbIcend2.Text = ((nIcEnd % 1000000000) / 1000000).ToString();
                    tbIcend3.Text = ((nIcEnd % 1000000) / 1000).ToString();
                    tbIcend4.Text = (nIcEnd % 1000).ToString();
                }
            }

        }
        /// <summary>
        /// Saves the IC range from eight boxes, packed the same way as in btIPAdd_Click. Every box
        /// must parse; there is no single-address fallback. A success reloads the form through
        /// viewinfo, which unpacks the saved values.
        /// </summary>
        protected void btIc_Click(object sender, EventArgs e)
        {
            if (!isSuperAdmin()) return;
            try
            {
                nIcStar = Convert.ToInt64(tbIcstar1.Text.Trim()) * 1000000000 + Convert.ToInt64(tbIcstar2.Text.Trim()) * 1000000 + Convert.ToInt64(tbIcstar3.Text.Trim()) * 1000 + Convert.ToInt64(tbIcstar4.Text.Trim());
                nIcEnd = Convert.ToInt64(tbIcend1.Text.Trim()) * 1000000000 + Convert.ToInt64(tbIcend2.Text.Trim()) * 1000000 + Convert.ToInt64(tbIcend3.Text.Trim()) * 1000 + Convert.ToInt64(tbIcend4.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('填写的IP有误。')</script>");
                return;
            }
            GARTATRO.Model.transitinfo icinfo = systemBLL.updateinformation(nIcStar.ToString(), nIcEnd.ToString());
            if (icinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                return;
            }
            if (icinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功')</script>");
                viewinfo();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
            }
        }
        protected void lbxieyi_Click(object sender, EventArgs e)
        {
            // Shows the agreement page, which loads its HTML from LS_System.Xieyi.
            Server.Transfer("login_xieyi.aspx");
        }
    }
}
