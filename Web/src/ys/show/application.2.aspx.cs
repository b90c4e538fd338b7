using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using YS.BLL;

namespace Web.ys.show
{
    public partial class application : Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        YS.BLL.YS_Application ys_applicationBLL = new YS.BLL.YS_Application();
        YS.BLL.YS_System ys_systemBLL = new YS.BLL.YS_System();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first load keeps the user's dropdown choices across postbacks.
            if (!Page.IsPostBack)
            {
                showdepartment();
                showcategories();
            }
        }
        private void showdepartment()
        {
            dsinfo = ys_systemBLL.selectdepartment();
            // On failure the list stays empty and the error text is shown as an alert.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlDepartment.DataSource = dsinfo.ds;
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
        }
        private void showcategories()
        {
            dsinfo = ys_systemBLL.selectcategories();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlCategories.DataSource = dsinfo.ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataBind();
        }
        protected void btUpload_Click(object sender, EventArgs e)
        {
            string strFileName = FileUpload1.FileName;
            if (!publicBLL.Filename(strFileName))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>");
                return;
            }
            // The day-and-time prefix keeps same-named uploads apart within a month's folder
            // unless they land in the same second. For example, "a.pdf" saved at 14:05:09 on day
            // 03 becomes "03140509_a.pdf".
            lbfilename.Text = DateTime.Now.ToString("ddHHmmss", mg.cu()) + "_" + strFileName;
            lbfolder.Text = DateTime.Now.ToString("yyyyMM", mg.cu());
            string path = lspub.filemappath() + "ys\\" + lbfolder.Text;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string fileName = path + "\\" + lbfilename.Text;
            FileUpload1.SaveAs(fileName);

            lbFileNameList.Visible = true;
            // A name without a dot leaves the title as it was.
            if (strFileName.LastIndexOf(".") >= 0)
            {
                tbName.Text = strFileName.Substring(0, strFileName.LastIndexOf(".")).ToLower();
            }
        }
        protected void btApp_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect with one argument ends the response by throwing, so the
                // session cast below never runs when the session is empty.
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // These labels are filled only by btUpload_Click and kept in view state, so the upload
            // must happen first on this page.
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
            try
            {
                // Convert.ToInt32 throws on non-numeric or out-of-range counts, and the catch
                // below turns that, or any failure inside insapplication, into the format alert.
                trinfo = ys_applicationBLL.insapplication(mg.mgid, mg.mgname, ddlDepartment.Text, ddlCategories.Text, tbName.Text.Trim(),
                    rblPagetype.SelectedValue, rblPagedouble.SelectedValue, Convert.ToInt32(tbEachnumber.Text.Trim(), mg.cu()), Convert.ToInt32(tbCopyiesnumber.Text.Trim(), mg.cu()),
                    lbfolder.Text, lbfilename.Text, "已申请", tbRemarks.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请检查格式')</script>");
                return;
            }
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            Response.Redirect("applicationsearch.aspx");
        }
    }
}
