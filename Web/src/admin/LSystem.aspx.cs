/*
 * Admin settings page. On first load it checks the record from OA01BLL against a fixed string,
 * shows the licence and version text, and fills the form through ViewInfo from the first row of
 * systemBLL.SelectInformation. Every save handler first calls IsSuperAdmin, which takes the Mg
 * object from Session["mg"]. The logo and background handlers overwrite fixed image files under
 * share\login3. BtXiugaiClick may move the upload folder on disk before it writes the settings
 * row, and BtIcClick packs two four-part IP addresses into numbers. After a successful save,
 * ViewInfo reloads the form so the boxes show what was stored.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class LSystem : Page
    {
        private readonly LSPublic publicBLL = new LSPublic();
        private readonly LSSystem systemBLL = new LSSystem();
        private readonly LSOA01 OA01BLL = new LSOA01();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// IsSuperAdmin replaces this with the session's Mg; until then its Cu() still supplies the
        /// format provider used for number parsing and formatting.
        /// </summary>
        private Mg mg = new Mg();
        /// <summary>
        /// Holds the default-style choice. ViewInfo sets it from the stored column, while
        /// BtXiugaiClick sets it from the selected index, which is -1 when nothing is selected.
        /// </summary>
        private string strDefaultStyle_w;
        private readonly LsClass LsC = new LsClass();

        /// <summary>
        /// Packed bounds of the IP range, shared by ViewInfo and BtIcClick; each request gets a new
        /// page instance, so they start at 0.
        /// </summary>
        private long nIcStar = 0;
        private long nIcEnd = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LSOA01info OA01 = OA01BLL.OA01yrfjkyrddeyg59();

                // StaffNumA must match this fixed string exactly; otherwise Server.Transfer hands
                // the request to the quit page and ends this page's processing, so nothing below
                // runs.
                if (OA01.StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('软件正版验证错误，请退出。')</script>");
                    Server.Transfer("/share/quit.htm");
                }

                if (!string.IsNullOrWhiteSpace(OA01.Company))
                {


                    string strLbCompany;
                    // A StaffNum of exactly "10" is labelled as the trial edition. Any other value
                    // is shown as licensed to Company, with EndDate as the period, or the
                    // long-term text when EndDate is blank.
                    if (OA01.StaffNum == "10")
                    {
                        strLbCompany = "此软件为试用版； 最大员工数：" + OA01.StaffNum;
                    }
                    else
                    {
                        string intday = "；使用期限：长期";
                        if (!string.IsNullOrWhiteSpace(OA01.EndDate))
                        {
                            intday = "；使用期限：" + OA01.EndDate;
                        }
                        strLbCompany = "此软件授权给" + OA01.Company + "使用；最大员工数：" + OA01.StaffNum + intday;
                    }

                    // The version number shown comes from a separate LSOA01Ver lookup; OA01.Ver
                    // only decides whether the IC range table is visible.
                    LSOA01info c_oa01 = publicBLL.LSOA01Ver();

                    lbCompany.Text = strLbCompany + "；软件版本号：" + c_oa01.Ver;

                    if (OA01.Ver == "ic")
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

                // Reached only when both checks above passed, since each failure branch transfers
                // away first.
                ViewInfo();
                lbxieyi.Visible = true;
            }
        }

        /// <summary>
        /// 未登录时转到登录页；不是超级管理员时提示并返回 false。
        /// </summary>
        private bool IsSuperAdmin()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The rank must equal the super-administrator text exactly (ordinal, case-sensitive);
            // Response.Redirect above ends the request, so the cast never runs on a missing
            // session.
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds a hover highlight to data rows: mouseover saves the row's colour in the
        /// browser-global c, and mouseout restores it from there.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Hides the first column and gives every cell an equal percentage width. Integer division
        /// truncates, so 3 cells get 33% each, and the hidden first cell still counts in the
        /// divisor.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");

            int nCellW;
            nCellW = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + nCellW.ToString(mg.Cu()) + "%");

            }
        }

        protected void UpdateLogoClick(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) return;

            string strExtension = FileUpload1.FileName;

            int intExtension = strExtension.LastIndexOf(".");
            // The upload is refused when no file was sent or when the text after the last dot,
            // lower-cased, is not .png. Case is ignored, so LOGO.PNG passes.
            if (!FileUpload1.HasFile || intExtension >= 0 && !string.Equals((strExtension.Substring(intExtension)).ToLower(mg.Cu()), ".png", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传png类型的文件。')</script>");
                return;
            }


            // LsC.DelFile removes the old file before SaveAs writes the new upload under the same
            // fixed name below the application root.
            LsC.DelFile("share\\login3", "logo.png");

            FileUpload1.SaveAs(HttpContext.Current.Server.MapPath("~/") + "share\\login3\\logo.png");

            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('LOGO图片上传成功。')</script>");
        }

        /// <summary>
        /// Same flow as UpdateLogoClick, but it accepts .jpg and writes share\login3\bpic.jpg.
        /// </summary>
        protected void UpdateBgClick(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) return;

            string strExtension = FileUpload2.FileName;

            int intExtension = strExtension.LastIndexOf(".");
            if (!FileUpload2.HasFile || intExtension >= 0 && !string.Equals((strExtension.Substring(intExtension)).ToLower(mg.Cu()), ".jpg", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传jpg类型的文件。')</script>");
                return;
            }

            LsC.DelFile("share\\login3", "bpic.jpg");

            FileUpload2.SaveAs(HttpContext.Current.Server.MapPath("~/") + "share\\login3\\bpic.jpg");
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('背景图片上传成功。')</script>");
        }

        /// <summary>
        /// Saves the general settings. When cbDir is checked and the folder name changed, the
        /// folder on disk is moved first; a move failure or a name clash returns before the
        /// settings row is written.
        /// </summary>
        protected void BtXiugaiClick(object sender, EventArgs e)
        {

            if (!IsSuperAdmin()) return;


            string strDepartment = tbDepartment.Text.Trim();
            string strTel = tbTel.Text.Trim();
            string strEmail = tbEmail.Text.Trim();
            string strBeian = tbBeian.Text.Trim();
            string strPsdTest = tbPasswordTest.Text.Trim();
            string strPsdGrade = rblPsdGrade.SelectedValue;
            string strStaffLogin = tbStaffLoginNum.Text.Trim();
            string strManagerLogin = tbManagerLoginNum.Text.Trim();

            string strDir = tbDir.Text.Trim();
            // The selected index is stored, not the item value, so the order of
            // rblDefaultStyle_w's items must match the "0" to "3" cases in ViewInfo.
            strDefaultStyle_w = rblDefaultStyle_w.SelectedIndex.ToString(mg.Cu());

            if (cbDir.Checked)
            {
                string strDirOld = systemBLL.SelectDirectory();

                // In each case below, a source folder that does not exist means nothing is moved,
                // but the new name is still saved further down.
                if (!string.Equals(strDir, strDirOld, StringComparison.Ordinal))
                {
                    // strPath2 is the upload folder inside the application root. strPath1 is the
                    // path LsC.FileMappath reports, with its trailing backslash removed so that
                    // LastIndexOf finds the parent separator.
                    string strPath2 = HttpContext.Current.Server.MapPath("~/") + "upload";
                    string strPath1 = LsC.FileMappath().TrimEnd(new char[] { '\\' });

                    // Case one: a blank name or "upload" moves strPath1 back into the site's
                    // upload folder, and only when no upload folder already exists there.
                    if (string.IsNullOrWhiteSpace(strDir) || strDir == "upload")
                    {
                        if (Directory.Exists(strPath1))
                        {
                            if (!Directory.Exists(strPath2))
                            {
                                try
                                {
                                    Directory.Move(strPath1, strPath2);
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
                    else if (string.Equals(strDirOld, "upload", StringComparison.Ordinal))
                    {
                        // Case two: the old setting was "upload", so the in-site folder moves out
                        // to a sibling of the application folder; for example, root D:\site\Web\
                        // with strDir files gives D:\site\files.
                        if (Directory.Exists(strPath2))
                        {
                            // Trimming MapPath's trailing backslash makes LastIndexOf land on the
                            // separator before the application folder's own name.
                            string strApp = HttpContext.Current.Server.MapPath("~/").TrimEnd(new char[] { '\\' });

                            if (!Directory.Exists(strApp.Substring(0, strApp.LastIndexOf("\\")) + "\\" + strDir))
                            {
                                try
                                {
                                    Directory.Move(strPath2, strApp.Substring(0, strApp.LastIndexOf("\\")) + "\\" + strDir);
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
                        // Case three: an outside folder is renamed in place, keeping its parent
                        // and replacing only the last path segment with strDir.
                        if (Directory.Exists(strPath1))
                        {
                            if (!Directory.Exists(strPath1.Substring(0, strPath1.LastIndexOf("\\")) + "\\" + strDir))
                            {

                                try
                                {
                                    Directory.Move(strPath1, strPath1.Substring(0, strPath1.LastIndexOf("\\")) + "\\" + strDir);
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

            // The two empty strings fill parameters of Up that this page does not edit. A non-null
            // StrException means the update threw, and a SuccessRows of 0 means no row changed.
            trinfo = systemBLL.Up(strDepartment, strTel, strEmail, strBeian, strPsdTest, strStaffLogin, strManagerLogin, strDir, strDefaultStyle_w, "", "", strPsdGrade);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                return;
            }

            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功')</script>");
                ViewInfo();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
            }
        }

        /// <summary>
        /// Loads the single settings row into the form. When the query returns no rows, the fields
        /// keep their current values and btxiugai keeps the visibility set in the markup.
        /// </summary>
        private void ViewInfo()
        {
            dsinfo = systemBLL.SelectInformation();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The save button is shown only once a settings row exists to update.
                btxiugai.Visible = true;

                tbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                tbTel.Text = dsinfo.Ds.Tables[0].Rows[0]["tel"].ToString();
                tbEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["email"].ToString();
                tbBeian.Text = dsinfo.Ds.Tables[0].Rows[0]["beian"].ToString();
                tbPasswordTest.Text = dsinfo.Ds.Tables[0].Rows[0]["logerrnum"].ToString();
                tbStaffLoginNum.Text = dsinfo.Ds.Tables[0].Rows[0]["stafflognum"].ToString();
                tbManagerLoginNum.Text = dsinfo.Ds.Tables[0].Rows[0]["managerlognum"].ToString();
                tbDir.Text = dsinfo.Ds.Tables[0].Rows[0]["yanzheng"].ToString();

                string strPasword = dsinfo.Ds.Tables[0].Rows[0]["passwordstrength"].ToString();

                // Stored strengths "2", "3" and "4" select items 1 to 3; any other value, blank
                // included, selects item 0.
                switch (strPasword)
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

                strDefaultStyle_w = dsinfo.Ds.Tables[0].Rows[0]["defaultstyle_w"].ToString();

                // Only "0" to "3" change the selection; any other stored value leaves the
                // currently selected item as it is.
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
                    default:
                        break;


                }

                // Both bounds must be non-blank. Each is stored as a packed number a*1000000000 +
                // b*1000000 + c*1000 + d and is unpacked below into four boxes.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["icclientstar"].ToString()) && !string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["icclientend"].ToString()))
                {
                    try
                    {
                        nIcStar = Convert.ToInt64(dsinfo.Ds.Tables[0].Rows[0]["icclientstar"].ToString().Trim(), mg.Cu());
                        nIcEnd = Convert.ToInt64(dsinfo.Ds.Tables[0].Rows[0]["icclientend"].ToString().Trim(), mg.Cu());
                    }
                    catch
                    {
                        // After a parse failure the boxes are still filled: with 0, or with the
                        // start value if only the end failed to parse.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('读取起止IP有误。')</script>");
                    }

                    // Worked example: 192168001010 / 1000000000 = 192, then (…% 1000000000) /
                    // 1000000 = 168, (…% 1000000) / 1000 = 1, and …% 1000 = 10.
                    tbIcstar1.Text = (nIcStar / 1000000000).ToString(mg.Cu());
                    tbIcstar2.Text = ((nIcStar % 1000000000) / 1000000).ToString(mg.Cu());
                    tbIcstar3.Text = ((nIcStar % 1000000) / 1000).ToString(mg.Cu());
                    tbIcstar4.Text = ((nIcStar % 1000)).ToString(mg.Cu());

                    tbIcend1.Text = (nIcEnd / 1000000000).ToString(mg.Cu());
                    tbIcend2.Text = ((nIcEnd % 1000000000) / 1000000).ToString(mg.Cu());
                    tbIcend3.Text = ((nIcEnd % 1000000) / 1000).ToString(mg.Cu());
                    tbIcend4.Text = ((nIcEnd % 1000)).ToString(mg.Cu());
                }

            }
        }

        protected void BtIcClick(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) return;

            // Unpacking in ViewInfo only round-trips when each part is 0 to 999, because a larger
            // part spills into the next group. Convert.ToInt64 throws on blank or non-numeric
            // text.
            nIcStar = Convert.ToInt64(tbIcstar1.Text.Trim(), mg.Cu()) * 1000000000 + Convert.ToInt64(tbIcstar2.Text.Trim(), mg.Cu()) * 1000000 + Convert.ToInt64(tbIcstar3.Text.Trim(), mg.Cu()) * 1000 + Convert.ToInt64(tbIcstar4.Text.Trim(), mg.Cu());
            nIcEnd = Convert.ToInt64(tbIcend1.Text.Trim(), mg.Cu()) * 1000000000 + Convert.ToInt64(tbIcend2.Text.Trim(), mg.Cu()) * 1000000 + Convert.ToInt64(tbIcend3.Text.Trim(), mg.Cu()) * 1000 + Convert.ToInt64(tbIcend4.Text.Trim(), mg.Cu());

            TransitInfo itf = systemBLL.UpIc(nIcStar.ToString(mg.Cu()), nIcEnd.ToString(mg.Cu()));

            if (itf.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                return;
            }

            if (itf.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功')</script>");
                ViewInfo();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
            }


        }

        /// <summary>
        /// Server.Transfer renders LXieyi's agreement text while the browser keeps this page's URL.
        /// </summary>
        protected void LbXieyiClick(object sender, EventArgs e)
        {
            Server.Transfer("LXieyi.aspx");
        }
    }
}
