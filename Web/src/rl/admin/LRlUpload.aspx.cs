/*
 * Imports Excel rows into staff records over two postbacks. BtLoad1Click checks the chosen file's
 * extension and saves the file under a temp folder. It then has xlsBLL read the file into a
 * DataSet whose table "all" holds the rows, fills each mapping drop-down with that table's column
 * names, previews up to ten rows and keeps the whole DataSet in Session["paper"]. BtLoad2Click
 * reads that DataSet back, pairs each mapped field key with the column name chosen for it, and
 * hands both arrays plus the DataSet to rl_listBLL.UpdateAll, which reports either an error text
 * or a count of updated rows. Page_Load runs before either handler and loads the session's mg,
 * whose culture from mg.Cu() drives the lower-casing and number formatting here. The two grid
 * events only style the preview rows.
 */
using System;
using System.Web;
using System.Text;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class LRlUpload: System.Web.UI.Page
    {
        /// <summary>
        /// Parses the saved Excel file; UploadFileXls returns either an error text in StrException
        /// or the parsed data in Ds, and the page checks StrException first.
        /// </summary>
        readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        /// <summary>
        /// Result of the last parse. A page object is built anew for each request, so this field
        /// does not survive to the import postback, which is why the DataSet is passed on through
        /// Session["paper"].
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Receives the outcome of UpdateAll; only its StrException and SuccessRows are read on
        /// this page.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Performs the import itself; this page supplies only the field keys, the matching column
        /// names and the parsed DataSet.
        /// </summary>
        readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        /// <summary>
        /// Supplies the permission check in Page_Load and the root folder that uploads are saved
        /// under.
        /// </summary>
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Starts as an empty Mg so the field is never null, even in code that runs before
        /// Page_Load, and is then replaced by the object held in the session.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Runs ahead of the button and grid handlers on every request, so mg is loaded before they
        /// use mg.Cu().
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check and permission call run on every request, postbacks included, so
            // the upload and import handlers run only for a user who still has the rights.
            if (Session["mg"] == null)
            {
                // Response.Redirect with only a URL ends the response, so the cast below is
                // reached only when the session holds an mg.
                Response.Redirect("/admin/Default.aspx");
            }

            // A direct cast, so anything under this key that is not an Mg throws
            // InvalidCastException instead of yielding null.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The check is made for the module 人力资源 with the user's login and rank; what a refusal
            // does is decided inside PermissionsAdmin.
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
        }
        /// <summary>
        /// Adds hover highlighting to data rows only; header, footer and pager rows keep their own
        /// styling.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in a page-global script variable c before
                // painting it, so the mouseout handler can restore exactly that colour.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// First import step: validates and saves the upload, parses it, fills the mapping
        /// drop-downs, shows a preview and stores the parsed DataSet for BtLoad2Click.
        /// </summary>
        protected void BtLoad1Click(object sender, EventArgs e)
        {
            // Hidden first so every early return below leaves the mapping panel closed; it is
            // shown again only at the end of a parse that found rows.
            divview.Visible = false;
            // Stays empty when the file name has no dot; the extension check below is then skipped
            // and the file is saved with no extension.
            string fileExt = "";
            string fileName = FileUpload1.FileName;
            // FileName is empty when no file was posted, which catches a click on the button with
            // nothing chosen.
            if (string.IsNullOrEmpty(fileName))
            {
                // All alerts on this page register under the same type and empty key, and
                // ClientScript keeps only the first script per type and key in a request; every
                // alert in this handler is followed by a return or ends the handler, so only one
                // is queued.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            //获取文件后缀
            int startIndex = fileName.LastIndexOf(".");
            // LastIndexOf finds the final dot, so "a.b.XLSX" yields ".XLSX", and a name that is
            // only ".xls" still yields an extension starting at index 0.
            if (startIndex >= 0)
            {
                // Lower-casing with the session culture lets ".XLS" or ".Xlsx" pass the comparison
                // below.
                fileExt = fileName.Substring(startIndex).ToLower(mg.Cu());
                if (fileExt != ".xls" && fileExt != ".xlsx")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }
            // The temp folder path is made by plain string concatenation, so the folder lands
            // inside FileMappath's folder only when that path ends with a separator.
            string strFilePath = LsC.FileMappath() + "temp";
            // CreateDirectory runs only when the folder is absent and also creates any missing
            // parent folders.
            if (!System.IO.Directory.Exists(strFilePath))
            {
                System.IO.Directory.CreateDirectory(strFilePath);
            }
            // The name is the time of day on a 12-hour clock plus the extension: 3:05:09 p.m. and
            // 3:05:09 a.m. both give "030509.xlsx", so the same hhmmss value always maps to the
            // same path.
            string strFilePath2 = strFilePath + "\\" + DateTime.Now.ToString("hhmmss") + fileExt;
            FileUpload1.SaveAs(strFilePath2);
            // Parsing reads the file back from the saved path rather than from the posted stream,
            // so the save above must succeed first.
            dsinfo = xlsBLL.UploadFileXls(strFilePath2);
            // A non-null StrException means the parse failed; the text is JavaScript-encoded so
            // quotes or line breaks in it cannot end the alert's string literal.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Everything below works on the table named "all"; a table with zero rows takes the
            // else branch and nothing is stored in the session.
            if (dsinfo.Ds.Tables["all"].Rows.Count > 0)
            {
                // Each drop-down is cleared, then bound to the table's Columns collection; with no
                // DataTextField set, each item's text and value are the column's ToString, which
                // for a plain column is its name.
                A1.Items.Clear();
                A1.DataSource = dsinfo.Ds.Tables["all"].Columns; ;
                A1.DataBind();
                // The empty item is added after binding, so it sits last and means "not mapped";
                // BtLoad2Click skips any drop-down whose text is blank.
                A1.Items.Add("");
                // Preselects the column whose header exactly matches the expected caption. Setting
                // Text selects by value, and the value equals the text here, so a match from
                // FindByText can always be selected.
                if (A1.Items.FindByText("人员编号") != null)
                {
                    A1.Text = "人员编号";
                }
                else
                {
                    // Setting Text to "" selects the empty item added above; without that item a
                    // value matching no item would throw ArgumentOutOfRangeException.
                    A1.Text = "";
                }
                // Same clear, bind, append-blank and preselect pattern as A1, repeated for each
                // field drop-down down to A57 and pic; only the expected caption changes, here 姓名.
                A2.Items.Clear();
                A2.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A2.DataBind();
                A2.Items.Add("");
                if (A2.Items.FindByText("姓名") != null)
                {
                    A2.Text = "姓名";
                }
                else
                {
                    A2.Text = "";
                }
                // Preselects 身份证号 when such a header exists; a header with extra spaces or
                // different wording does not match and the field starts unmapped.
                A3.Items.Clear();
                A3.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A3.DataBind();
                A3.Items.Add("");
                if (A3.Items.FindByText("身份证号") != null)
                {
                    A3.Text = "身份证号";
                }
                else
                {
                    A3.Text = "";
                }
                A4.Items.Clear();
                A4.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A4.DataBind();
                A4.Items.Add("");
                if (A4.Items.FindByText("所属机构") != null)
                {
                    A4.Text = "所属机构";
                }
                else
                {
                    A4.Text = "";
                }
                A5.Items.Clear();
                A5.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A5.DataBind();
                A5.Items.Add("");
                if (A5.Items.FindByText("性别") != null)
                {
                    A5.Text = "性别";
                }
                else
                {
                    A5.Text = "";
                }
                A6.Items.Clear();
                A6.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A6.DataBind();
                A6.Items.Add("");
                if (A6.Items.FindByText("民族") != null)
                {
                    A6.Text = "民族";
                }
                else
                {
                    A6.Text = "";
                }
                A7.Items.Clear();
                A7.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A7.DataBind();
                A7.Items.Add("");
                if (A7.Items.FindByText("籍贯") != null)
                {
                    A7.Text = "籍贯";
                }
                else
                {
                    A7.Text = "";
                }
                // Captions must match the header text exactly; FindByText does no trimming or
                // partial matching, so 出生日期 with a trailing space stays unmapped until chosen by
                // hand.
                A8.Items.Clear();
                A8.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A8.DataBind();
                A8.Items.Add("");
                if (A8.Items.FindByText("出生日期") != null)
                {
                    A8.Text = "出生日期";
                }
                else
                {
                    A8.Text = "";
                }
                A9.Items.Clear();
                A9.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A9.DataBind();
                A9.Items.Add("");
                if (A9.Items.FindByText("健康状况") != null)
                {
                    A9.Text = "健康状况";
                }
                else
                {
                    A9.Text = "";
                }
                A10.Items.Clear();
                A10.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A10.DataBind();
                A10.Items.Add("");
                if (A10.Items.FindByText("婚姻状况") != null)
                {
                    A10.Text = "婚姻状况";
                }
                else
                {
                    A10.Text = "";
                }
                A11.Items.Clear();
                A11.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A11.DataBind();
                A11.Items.Add("");
                if (A11.Items.FindByText("人员性质") != null)
                {
                    A11.Text = "人员性质";
                }
                else
                {
                    A11.Text = "";
                }
                A12.Items.Clear();
                A12.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A12.DataBind();
                A12.Items.Add("");
                if (A12.Items.FindByText("外语语种") != null)
                {
                    A12.Text = "外语语种";
                }
                else
                {
                    A12.Text = "";
                }
                A13.Items.Clear();
                A13.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A13.DataBind();
                A13.Items.Add("");
                if (A13.Items.FindByText("外语水平") != null)
                {
                    A13.Text = "外语水平";
                }
                else
                {
                    A13.Text = "";
                }
                A14.Items.Clear();
                A14.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A14.DataBind();
                A14.Items.Add("");
                if (A14.Items.FindByText("宗教信仰") != null)
                {
                    A14.Text = "宗教信仰";
                }
                else
                {
                    A14.Text = "";
                }
                A15.Items.Clear();
                A15.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A15.DataBind();
                A15.Items.Add("");
                if (A15.Items.FindByText("住址") != null)
                {
                    A15.Text = "住址";
                }
                else
                {
                    A15.Text = "";
                }
                A16.Items.Clear();
                A16.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A16.DataBind();
                A16.Items.Add("");
                if (A16.Items.FindByText("邮编") != null)
                {
                    A16.Text = "邮编";
                }
                else
                {
                    A16.Text = "";
                }
                // The drop-down after A16 is A18, so the keys BtLoad2Click can send run A1 to A16,
                // then A18 to A57, then pic.
                A18.Items.Clear();
                A18.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A18.DataBind();
                A18.Items.Add("");
                if (A18.Items.FindByText("移动电话") != null)
                {
                    A18.Text = "移动电话";
                }
                else
                {
                    A18.Text = "";
                }
                A19.Items.Clear();
                A19.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A19.DataBind();
                A19.Items.Add("");
                if (A19.Items.FindByText("电子信箱") != null)
                {
                    A19.Text = "电子信箱";
                }
                else
                {
                    A19.Text = "";
                }
                A20.Items.Clear();
                A20.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A20.DataBind();
                A20.Items.Add("");
                if (A20.Items.FindByText("最高学历") != null)
                {
                    A20.Text = "最高学历";
                }
                else
                {
                    A20.Text = "";
                }
                A21.Items.Clear();
                A21.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A21.DataBind();
                A21.Items.Add("");
                if (A21.Items.FindByText("最高学历学校") != null)
                {
                    A21.Text = "最高学历学校";
                }
                else
                {
                    A21.Text = "";
                }
                A22.Items.Clear();
                A22.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A22.DataBind();
                A22.Items.Add("");
                if (A22.Items.FindByText("最高学历专业") != null)
                {
                    A22.Text = "最高学历专业";
                }
                else
                {
                    A22.Text = "";
                }
                A23.Items.Clear();
                A23.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A23.DataBind();
                A23.Items.Add("");
                if (A23.Items.FindByText("最高学历时间") != null)
                {
                    A23.Text = "最高学历时间";
                }
                else
                {
                    A23.Text = "";
                }
                A24.Items.Clear();
                A24.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A24.DataBind();
                A24.Items.Add("");
                if (A24.Items.FindByText("最高学位") != null)
                {
                    A24.Text = "最高学位";
                }
                else
                {
                    A24.Text = "";
                }
                A25.Items.Clear();
                A25.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A25.DataBind();
                A25.Items.Add("");
                if (A25.Items.FindByText("第一学历") != null)
                {
                    A25.Text = "第一学历";
                }
                else
                {
                    A25.Text = "";
                }
                A26.Items.Clear();
                A26.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A26.DataBind();
                A26.Items.Add("");
                if (A26.Items.FindByText("第一学历学校") != null)
                {
                    A26.Text = "第一学历学校";
                }
                else
                {
                    A26.Text = "";
                }
                A27.Items.Clear();
                A27.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A27.DataBind();
                A27.Items.Add("");
                if (A27.Items.FindByText("第一学历专业") != null)
                {
                    A27.Text = "第一学历专业";
                }
                else
                {
                    A27.Text = "";
                }
                A28.Items.Clear();
                A28.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A28.DataBind();
                A28.Items.Add("");
                if (A28.Items.FindByText("第一学历时间") != null)
                {
                    A28.Text = "第一学历时间";
                }
                else
                {
                    A28.Text = "";
                }
                A29.Items.Clear();
                A29.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A29.DataBind();
                A29.Items.Add("");
                if (A29.Items.FindByText("参加工作年月") != null)
                {
                    A29.Text = "参加工作年月";
                }
                else
                {
                    A29.Text = "";
                }
                A30.Items.Clear();
                A30.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A30.DataBind();
                A30.Items.Add("");
                if (A30.Items.FindByText("工龄") != null)
                {
                    A30.Text = "工龄";
                }
                else
                {
                    A30.Text = "";
                }
                A31.Items.Clear();
                A31.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A31.DataBind();
                A31.Items.Add("");
                if (A31.Items.FindByText("进入本单位时间") != null)
                {
                    A31.Text = "进入本单位时间";
                }
                else
                {
                    A31.Text = "";
                }
                A32.Items.Clear();
                A32.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A32.DataBind();
                A32.Items.Add("");
                if (A32.Items.FindByText("进入方式") != null)
                {
                    A32.Text = "进入方式";
                }
                else
                {
                    A32.Text = "";
                }
                A33.Items.Clear();
                A33.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A33.DataBind();
                A33.Items.Add("");
                if (A33.Items.FindByText("现任职务") != null)
                {
                    A33.Text = "现任职务";
                }
                else
                {
                    A33.Text = "";
                }
                A34.Items.Clear();
                A34.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A34.DataBind();
                A34.Items.Add("");
                if (A34.Items.FindByText("在职情况") != null)
                {
                    A34.Text = "在职情况";
                }
                else
                {
                    A34.Text = "";
                }
                A35.Items.Clear();
                A35.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A35.DataBind();
                A35.Items.Add("");
                if (A35.Items.FindByText("职业资格") != null)
                {
                    A35.Text = "职业资格";
                }
                else
                {
                    A35.Text = "";
                }
                A36.Items.Clear();
                A36.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A36.DataBind();
                A36.Items.Add("");
                if (A36.Items.FindByText("职业资格证书编号") != null)
                {
                    A36.Text = "职业资格证书编号";
                }
                else
                {
                    A36.Text = "";
                }
                A37.Items.Clear();
                A37.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A37.DataBind();
                A37.Items.Add("");
                if (A37.Items.FindByText("职业资格证书颁发日期") != null)
                {
                    A37.Text = "职业资格证书颁发日期";
                }
                else
                {
                    A37.Text = "";
                }
                A38.Items.Clear();
                A38.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A38.DataBind();
                A38.Items.Add("");
                if (A38.Items.FindByText("职业资格认定机构") != null)
                {
                    A38.Text = "职业资格认定机构";
                }
                else
                {
                    A38.Text = "";
                }
                A39.Items.Clear();
                A39.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A39.DataBind();
                A39.Items.Add("");
                if (A39.Items.FindByText("行政职务") != null)
                {
                    A39.Text = "行政职务";
                }
                else
                {
                    A39.Text = "";
                }
                A40.Items.Clear();
                A40.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A40.DataBind();
                A40.Items.Add("");
                if (A40.Items.FindByText("行政职务任职年月") != null)
                {
                    A40.Text = "行政职务任职年月";
                }
                else
                {
                    A40.Text = "";
                }
                A41.Items.Clear();
                A41.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A41.DataBind();
                A41.Items.Add("");
                if (A41.Items.FindByText("行政职务任命单位") != null)
                {
                    A41.Text = "行政职务任命单位";
                }
                else
                {
                    A41.Text = "";
                }
                A42.Items.Clear();
                A42.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A42.DataBind();
                A42.Items.Add("");
                if (A42.Items.FindByText("党派") != null)
                {
                    A42.Text = "党派";
                }
                else
                {
                    A42.Text = "";
                }
                A43.Items.Clear();
                A43.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A43.DataBind();
                A43.Items.Add("");
                if (A43.Items.FindByText("参加党派时间") != null)
                {
                    A43.Text = "参加党派时间";
                }
                else
                {
                    A43.Text = "";
                }
                A44.Items.Clear();
                A44.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A44.DataBind();
                A44.Items.Add("");
                if (A44.Items.FindByText("党内职务") != null)
                {
                    A44.Text = "党内职务";
                }
                else
                {
                    A44.Text = "";
                }
                A45.Items.Clear();
                A45.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A45.DataBind();
                A45.Items.Add("");
                if (A45.Items.FindByText("党内职务任职年月") != null)
                {
                    A45.Text = "党内职务任职年月";
                }
                else
                {
                    A45.Text = "";
                }
                A46.Items.Clear();
                A46.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A46.DataBind();
                A46.Items.Add("");
                if (A46.Items.FindByText("党内职务任命单位") != null)
                {
                    A46.Text = "党内职务任命单位";
                }
                else
                {
                    A46.Text = "";
                }
                A47.Items.Clear();
                A47.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A47.DataBind();
                A47.Items.Add("");
                if (A47.Items.FindByText("主专业技术职称") != null)
                {
                    A47.Text = "主专业技术职称";
                }
                else
                {
                    A47.Text = "";
                }
                A48.Items.Clear();
                A48.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A48.DataBind();
                A48.Items.Add("");
                if (A48.Items.FindByText("主专业技术职称级别") != null)
                {
                    A48.Text = "主专业技术职称级别";
                }
                else
                {
                    A48.Text = "";
                }
                A49.Items.Clear();
                A49.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A49.DataBind();
                A49.Items.Add("");
                if (A49.Items.FindByText("主专业技术职称取得时间") != null)
                {
                    A49.Text = "主专业技术职称取得时间";
                }
                else
                {
                    A49.Text = "";
                }
                A50.Items.Clear();
                A50.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A50.DataBind();
                A50.Items.Add("");
                if (A50.Items.FindByText("聘任职称") != null)
                {
                    A50.Text = "聘任职称";
                }
                else
                {
                    A50.Text = "";
                }
                A51.Items.Clear();
                A51.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A51.DataBind();
                A51.Items.Add("");
                if (A51.Items.FindByText("聘任日期") != null)
                {
                    A51.Text = "聘任日期";
                }
                else
                {
                    A51.Text = "";
                }
                A52.Items.Clear();
                A52.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A52.DataBind();
                A52.Items.Add("");
                if (A52.Items.FindByText("其他专业技术职称") != null)
                {
                    A52.Text = "其他专业技术职称";
                }
                else
                {
                    A52.Text = "";
                }
                A53.Items.Clear();
                A53.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A53.DataBind();
                A53.Items.Add("");
                if (A53.Items.FindByText("其他专业技术职称级别") != null)
                {
                    A53.Text = "其他专业技术职称级别";
                }
                else
                {
                    A53.Text = "";
                }
                A54.Items.Clear();
                A54.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A54.DataBind();
                A54.Items.Add("");
                if (A54.Items.FindByText("工人技术等级") != null)
                {
                    A54.Text = "工人技术等级";
                }
                else
                {
                    A54.Text = "";
                }
                A55.Items.Clear();
                A55.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A55.DataBind();
                A55.Items.Add("");
                if (A55.Items.FindByText("工人技术等级取得时间") != null)
                {
                    A55.Text = "工人技术等级取得时间";
                }
                else
                {
                    A55.Text = "";
                }
                A56.Items.Clear();
                A56.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A56.DataBind();
                A56.Items.Add("");
                if (A56.Items.FindByText("工人技术等级聘任职务") != null)
                {
                    A56.Text = "工人技术等级聘任职务";
                }
                else
                {
                    A56.Text = "";
                }
                A57.Items.Clear();
                A57.DataSource = dsinfo.Ds.Tables["all"].Columns;
                A57.DataBind();
                A57.Items.Add("");
                if (A57.Items.FindByText("工人技术等级聘任时间") != null)
                {
                    A57.Text = "工人技术等级聘任时间";
                }
                else
                {
                    A57.Text = "";
                }
                // The photo file name column is mapped through pic, which is passed on as the key
                // "pic" rather than an A number.
                pic.Items.Clear();
                pic.DataSource = dsinfo.Ds.Tables["all"].Columns;
                pic.DataBind();
                pic.Items.Add("");
                if (pic.Items.FindByText("照片文件名") != null)
                {
                    pic.Text = "照片文件名";
                }
                else
                {
                    pic.Text = "";
                }
                // The grid is made visible before binding; the panel around it is still hidden
                // until the end of this branch.
                GridView1.Visible = true;
                DataSet myDs = dsinfo.Ds;
                // Clone copies the columns and their types but no rows, so the preview table
                // starts empty with the same schema.
                DataTable my_dt = myDs.Tables["all"].Clone();
                // The preview is capped at ten rows: a table of 25 rows gives myi 10, a table of 3
                // rows gives myi 3.
                int myi = 10;
                if (myDs.Tables["all"].Rows.Count < 10)
                {
                    myi = myDs.Tables["all"].Rows.Count;
                }
                for (int i = 0; i < myi; i++)
                {
                    DataRow ndr = my_dt.NewRow();
                    for (int n = 0; n < myDs.Tables["all"].Columns.Count; n++)
                    {
                        // Each cell is copied by index as its ToString, so a DBNull cell becomes
                        // an empty string in the preview.
                        ndr[n] = myDs.Tables["all"].Rows[i][n].ToString();
                    }
                    my_dt.Rows.Add(ndr);
                }
                // Binding raises RowCreated and RowDataBound for each row, which set the cell
                // widths and hover script.
                GridView1.DataSource = my_dt;
                GridView1.DataBind();
                // The whole DataSet, not only the preview, is kept under this key; BtLoad2Click
                // imports whatever the last successful parse in this session stored here.
                Session["paper"] = dsinfo.Ds;
                // Reports the total row count of the table, not the at most ten rows previewed.
                lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
                // Shown only after the drop-downs, grid and session entry are all set.
                divview.Visible = true;
            }
            else
            {
                // On an empty table any earlier Session["paper"] is left as it was.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>");
            }
        }
        /// <summary>
        /// Second import step: collects each mapped field as a key and a chosen column name, and
        /// passes both lists with the stored DataSet to UpdateAll.
        /// </summary>
        protected void BtLoad2Click(object sender, EventArgs e)
        {
            // The DataSet stored by the last successful BtLoad1Click in this session; this handler
            // neither re-reads the file nor checks the entry for null.
            DataSet myds = (DataSet)Session["paper"];
            // strA and strVal grow in step, one key and one column name per mapped field, so
            // position i in both refers to the same field once split.
            StringBuilder strA = new StringBuilder();
            StringBuilder strVal = new StringBuilder();
            // A1 is required: when its drop-down is blank nothing is sent to UpdateAll and the
            // else branch alerts instead.
            if (!string.IsNullOrWhiteSpace(A1.Text))
            {
                strA.Append("A1");
                // Trim strips surrounding spaces from the chosen column name before it is passed
                // on.
                strVal.Append(A1.Text.Trim());
                // Each optional field is appended only when non-blank. Example: A1 人员编号, A2 姓名, A3
                // to A4 blank, A5 性别 and the rest blank give keys A1,A2,A5 and names 人员编号,姓名,性别.
                if (!string.IsNullOrWhiteSpace(A2.Text))
                {
                    strA.Append(",A2");
                    strVal.Append("," + A2.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A3.Text))
                {
                    strA.Append(",A3");
                    strVal.Append("," + A3.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A4.Text))
                {
                    strA.Append(",A4");
                    strVal.Append("," + A4.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A5.Text))
                {
                    strA.Append(",A5");
                    strVal.Append("," + A5.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A6.Text))
                {
                    strA.Append(",A6");
                    strVal.Append("," + A6.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A7.Text))
                {
                    strA.Append(",A7");
                    strVal.Append("," + A7.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A8.Text))
                {
                    strA.Append(",A8");
                    strVal.Append("," + A8.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A9.Text))
                {
                    strA.Append(",A9");
                    strVal.Append("," + A9.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A10.Text))
                {
                    strA.Append(",A10");
                    strVal.Append("," + A10.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A11.Text))
                {
                    strA.Append(",A11");
                    strVal.Append("," + A11.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A12.Text))
                {
                    strA.Append(",A12");
                    strVal.Append("," + A12.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A13.Text))
                {
                    strA.Append(",A13");
                    strVal.Append("," + A13.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A14.Text))
                {
                    strA.Append(",A14");
                    strVal.Append("," + A14.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A15.Text))
                {
                    strA.Append(",A15");
                    strVal.Append("," + A15.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A16.Text))
                {
                    strA.Append(",A16");
                    strVal.Append("," + A16.Text.Trim());
                }
                // Continues from A16 straight to A18, matching the drop-downs filled in
                // BtLoad1Click.
                if (!string.IsNullOrWhiteSpace(A18.Text))
                {
                    strA.Append(",A18");
                    strVal.Append("," + A18.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A19.Text))
                {
                    strA.Append(",A19");
                    strVal.Append("," + A19.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A20.Text))
                {
                    strA.Append(",A20");
                    strVal.Append("," + A20.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A21.Text))
                {
                    strA.Append(",A21");
                    strVal.Append("," + A21.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A22.Text))
                {
                    strA.Append(",A22");
                    strVal.Append("," + A22.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A23.Text))
                {
                    strA.Append(",A23");
                    strVal.Append("," + A23.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A24.Text))
                {
                    strA.Append(",A24");
                    strVal.Append("," + A24.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A25.Text))
                {
                    strA.Append(",A25");
                    strVal.Append("," + A25.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A26.Text))
                {
                    strA.Append(",A26");
                    strVal.Append("," + A26.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A27.Text))
                {
                    strA.Append(",A27");
                    strVal.Append("," + A27.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A28.Text))
                {
                    strA.Append(",A28");
                    strVal.Append("," + A28.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A29.Text))
                {
                    strA.Append(",A29");
                    strVal.Append("," + A29.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A30.Text))
                {
                    strA.Append(",A30");
                    strVal.Append("," + A30.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A31.Text))
                {
                    strA.Append(",A31");
                    strVal.Append("," + A31.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A32.Text))
                {
                    strA.Append(",A32");
                    strVal.Append("," + A32.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A33.Text))
                {
                    strA.Append(",A33");
                    strVal.Append("," + A33.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A34.Text))
                {
                    strA.Append(",A34");
                    strVal.Append("," + A34.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A35.Text))
                {
                    strA.Append(",A35");
                    strVal.Append("," + A35.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A36.Text))
                {
                    strA.Append(",A36");
                    strVal.Append("," + A36.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A37.Text))
                {
                    strA.Append(",A37");
                    strVal.Append("," + A37.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A38.Text))
                {
                    strA.Append(",A38");
                    strVal.Append("," + A38.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A39.Text))
                {
                    strA.Append(",A39");
                    strVal.Append("," + A39.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A40.Text))
                {
                    strA.Append(",A40");
                    strVal.Append("," + A40.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A41.Text))
                {
                    strA.Append(",A41");
                    strVal.Append("," + A41.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A42.Text))
                {
                    strA.Append(",A42");
                    strVal.Append("," + A42.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A43.Text))
                {
                    strA.Append(",A43");
                    strVal.Append("," + A43.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A44.Text))
                {
                    strA.Append(",A44");
                    strVal.Append("," + A44.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A45.Text))
                {
                    strA.Append(",A45");
                    strVal.Append("," + A45.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A46.Text))
                {
                    strA.Append(",A46");
                    strVal.Append("," + A46.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A47.Text))
                {
                    strA.Append(",A47");
                    strVal.Append("," + A47.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A48.Text))
                {
                    strA.Append(",A48");
                    strVal.Append("," + A48.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A49.Text))
                {
                    strA.Append(",A49");
                    strVal.Append("," + A49.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A50.Text))
                {
                    strA.Append(",A50");
                    strVal.Append("," + A50.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A51.Text))
                {
                    strA.Append(",A51");
                    strVal.Append("," + A51.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A52.Text))
                {
                    strA.Append(",A52");
                    strVal.Append("," + A52.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A53.Text))
                {
                    strA.Append(",A53");
                    strVal.Append("," + A53.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A54.Text))
                {
                    strA.Append(",A54");
                    strVal.Append("," + A54.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A55.Text))
                {
                    strA.Append(",A55");
                    strVal.Append("," + A55.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A56.Text))
                {
                    strA.Append(",A56");
                    strVal.Append("," + A56.Text.Trim());
                }
                if (!string.IsNullOrWhiteSpace(A57.Text))
                {
                    strA.Append(",A57");
                    strVal.Append("," + A57.Text.Trim());
                }
                // pic is appended last, so when mapped it is always the final key and name.
                if (!string.IsNullOrWhiteSpace(pic.Text))
                {
                    strA.Append(",pic");
                    strVal.Append("," + pic.Text.Trim());
                }
                // Split cuts at every comma; the keys contain none, so the two arrays have equal
                // length only while no chosen column name contains a comma.
                string[] nar = strA.ToString().Split(',');
                string[] val = strVal.ToString().Split(',');
                // UpdateAll receives parallel arrays of keys and column names together with the
                // full DataSet; the result replaces trinfo.
                trinfo = rl_listBLL.UpdateAll(nar, val, myds);
                // An error returns before the panel is hidden at the end, so the mapping stays on
                // screen and can be changed and sent again.
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                // Both the branch and the number shown come from SuccessRows, the rows updated.
                if (trinfo.SuccessRows > 0)
                {
                    // The count is formatted with mg.Cu(), from the session's mg.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功更新 '+'" + trinfo.SuccessRows.ToString(mg.Cu()) + "'+'名人员信息。')</script>");
                }
                else
                {
                    // SuccessRows of zero or less still counts as a finished import, only with
                    // nothing updated.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导入完成，但没有员工数据更新。')</script>");
                }
            }
            else
            {
                // Reached only when A1 is blank; no keys are built and UpdateAll is not called.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有指定人员编号。')</script>");
            }
            // Hides the mapping panel after a success, a zero-update result or a missing A1;
            // Session["paper"] stays set.
            divview.Visible = false;
        }
        /// <summary>
        /// RowCreated fires for every row type, header and footer included, and with no type check
        /// here all of them get the same cell widths.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Sets a word-break style so long values can wrap within the narrow percentage-width
            // cells.
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division truncates: 7 cells give 14% each, 98% in all; 3 cells give 33%
            // each, 99% in all.
            int CellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // The percentage is formatted with the session culture before it is written into
                // the inline style of each cell.
                e.Row.Cells[i].Attributes.Add("style", "width:" + CellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
