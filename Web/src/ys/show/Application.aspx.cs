/*
 * Lets a user upload a document and then file a request for it. The first visit fills the
 * department and category lists. The upload button checks the file name against LSPublic's allowed
 * list, saves the file under a month folder with a time-stamped name, and keeps that name and
 * folder in two labels. The submit button validates the form and passes those labels and the form
 * values to YSApplication.InsApplication. Upload must come first, since submit refuses to run
 * while either label is blank; success redirects to ApplicationSearch.aspx, and each failure shows
 * a browser alert.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using GARTATRO.Model;
using YS.BLL;
using System.Web.SessionState;

namespace Web.ys.show
{
    public partial class Application : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of the most recent list query; each query replaces it, and a non-null
        /// StrException marks failure.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSPublic publicBLL = new LSPublic();
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();
        private readonly YSApplication ys_applicationBLL = new YSApplication();
        private readonly YSSystem ys_systemBLL = new YSSystem();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Lists are bound only on the first request; on postbacks their items and selection
            // come back from view state, so rebinding here would reset the user's choice.
            if (!Page.IsPostBack)
            {
                ShowDepartment();
                ShowCategories();
            }
        }

        private void ShowDepartment()
        {
            dsinfo = ys_systemBLL.SelectDepartment();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // No DataValueField is set, so each item's value equals its text and
            // ddlDepartment.Text later yields the department name itself.
            ddlDepartment.DataSource = dsinfo.Ds;
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
        }

        private void ShowCategories()
        {
            dsinfo = ys_systemBLL.SelectCategories();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlCategories.DataSource = dsinfo.Ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataBind();
        }

        protected void BtUploadClick(object sender, System.EventArgs e)
        {
            string filename = FileUpload1.FileName;
            // A rejected name stops here, before any directory or file is created.
            if (!publicBLL.InFileList(filename))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>");
                return;
            }
            // The stored name is prefixed with day, hour, minute and second, so "Plan.docx"
            // uploaded at 14:05:09 on the 3rd becomes "03140509_Plan.docx"; the labels keep name
            // and folder across the later submit postback.
            lbfilename.Text = DateTime.Now.ToString("ddHHmmss", mg.Cu()) + "_" + filename;
            lbfolder.Text = DateTime.Now.ToString("yyyyMM", mg.Cu());

            string dirPath = LsC.FileMappath() + @"ys\" + lbfolder.Text;
            // SaveAs needs the target directory to exist, so the month folder is created on its
            // first upload.
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            string filePath = dirPath + @"\" + lbfilename.Text;

            FileUpload1.SaveAs(filePath);
            lbFileNameList.Visible = true;

            // The title box is prefilled with the part before the last dot, lower-cased:
            // "Plan.V2.DOCX" gives "plan.v2". A name without a dot leaves the box unchanged.
            if (filename.LastIndexOf(".") >= 0)
            {
                tbName.Text = filename.Substring(0, filename.LastIndexOf(".")).ToLower(mg.Cu());
            }
        }

        protected void BtAppClick(object sender, System.EventArgs e)
        {
            // Response.Redirect ends the request here, so the cast below runs only when the
            // session holds a value.
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = ((Mg)Session["mg"]);
            // Checks run in form order and stop at the first failure, so each click produces at
            // most one alert.
            if (string.IsNullOrWhiteSpace(lbfilename.Text) || string.IsNullOrWhiteSpace(lbfolder.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传文档')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写标题')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(rblPagetype.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择纸张规格')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(rblPagedouble.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择是否双面印刷')</script>");
                return;
            }

            // Convert.ToInt32 throws on empty, non-numeric or out-of-range counts. The catch turns
            // that, or any exception thrown by InsApplication, into one format alert.
            try
            {
                trinfo = ys_applicationBLL.InsApplication(mg.MgId, mg.MgName, ddlDepartment.Text,
                    ddlCategories.Text, tbName.Text.Trim(), rblPagetype.SelectedValue, rblPagedouble.SelectedValue,
                    Convert.ToInt32(tbEachnumber.Text.Trim(), mg.Cu()), Convert.ToInt32(tbCopyiesnumber.Text.Trim(), mg.Cu()),
                    lbfolder.Text, lbfilename.Text, "已申请", tbRemarks.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请检查格式')</script>");
                return;
            }

            // A failure the business layer reports without throwing arrives in StrException and is
            // shown as is.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            Response.Redirect("ApplicationSearch.aspx");
        }
    }
}
