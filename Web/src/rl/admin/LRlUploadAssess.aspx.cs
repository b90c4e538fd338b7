/*
 * Imports a yearly assessment spreadsheet in two postbacks, after a session check and an admin
 * permission check on every request. The first button checks the selected year and the uploaded
 * file name, saves the upload in the temp folder, and reads it into a DataSet through LSXls. It
 * then requires the staff-number and assessment-grade columns, previews up to ten rows in
 * GridView1, and keeps the whole DataSet in Session["paper"]. The second button passes that
 * session DataSet and the selected year to RLAssess.UpdateAll and reports the updated row count.
 * The load button must therefore run before the import button.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class LRlUploadAssess : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        /// <summary>
        /// Holds the latest read or update result; each handler reassigns it before use, so nothing
        /// carries over between requests.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        private readonly RL.BLL.RLAssess rl_assessBLL = new RL.BLL.RLAssess();

        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Replaced in Page_Load by the object stored in Session["mg"]; its login and rank feed the
        /// permission check, and its Cu() result is passed to ToString calls.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs on every postback, so these session and permission checks also guard
            // both button handlers.
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");

            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            // The year list is filled only on first load, so a postback keeps the admin's
            // selection, which both buttons read.
            if (!Page.IsPostBack)
            {
                ViewYear();
            }
        }

        /// <summary>
        /// 鼠标样式
        /// 数据绑定事件
        /// </summary> 
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's current background in the script global c before highlighting,
                // so onmouseout can restore it; c is one variable shared by all rows.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
        #region 自定义方法
        #region 页面载入
        /// <summary> 
        /// 年度
        /// </summary>
        private void ViewYear()
        {
            ddlAssessyears.Items.Clear();
            int year = DateTime.Now.Year;
            // Offers nine years, from the current year minus 1 down to the current year minus 9.
            // The current year itself is not listed, and index 0 preselects the previous year.
            for (int i = 1; i < 10; i++)
            {
                ddlAssessyears.Items.Add((year - i).ToString(mg.Cu()));
            }
            ddlAssessyears.SelectedIndex = 0;
        }
        #endregion
        #endregion
        #region 按钮事件
        /// <summary>
        /// 加载xls
        /// 点击事件
        /// </summary>
        protected void BtLoad1Click(object sender, EventArgs e)
        {
            #region 载入EXCEL
            //控件初始化
            divview.Visible = false;

            //选择年度
            if(string.IsNullOrWhiteSpace(ddlAssessyears.Text))
            {
                // Each failure path registers an alert and returns before any file is saved or any
                // grid is bound.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('年度选择异常，无法导入')</script>");
                return;
            }
            

            #region 检验文件
            string fileExtension = "";
            //获得文件名
            string fileName = FileUpload1.FileName;
            //检查文件名是否存在
            if (string.IsNullOrEmpty(fileName))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            //检查文件格式
            int n = fileName.LastIndexOf(".");
            // Only the text after the last dot counts. For example, report.XLSX gives .xlsx, but
            // data.xls.bak gives .bak and is rejected. A name without a dot leaves the extension
            // empty, which also fails the check.
            if (n >= 0)
            {
                fileExtension = fileName.Substring(n).ToLower();
            }
            if (fileExtension != ".xls" && fileExtension != ".xlsx")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                return;
            }

            #endregion
            #region 保存文件
            //定义EXCEL文件保存目录
            string dirPath = LsC.FileMappath() + "temp";
            // The upload is saved as a new GUID in N format (32 hex digits, no hyphens) plus the
            // checked extension, so two uploads with the same file name don't overwrite each
            // other.
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            //定义EXCEL文件保存路径
            string path = dirPath + "\\" + Guid.NewGuid().ToString("N") + fileExtension;
            //保存文件
            FileUpload1.SaveAs(path);
            #endregion
            #region 文件载入GridView
            //读取EXCEL中工作表
            dsinfo = xlsBLL.UploadFileXls(path);
            // A non-null StrException means the read failed. Its text is JavaScript-encoded before
            // being placed inside the quoted alert, so quotes in the message can't break the
            // script.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            //载入工作表
            if (dsinfo.Ds.Tables["all"].Rows.Count > 0)
            {

                #region 检查基本内容是否匹配
                // Both required headings must match exactly among the table's column names; column
                // order and extra columns don't matter.
                string[] xlsColList = dsinfo.Ds.Tables["all"].Columns.Cast<DataColumn>().Select(dc => dc.ColumnName).ToArray();
                //检查：人员编号项目
                if (!xlsColList.Contains("人员编号"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL表中未包含“人员编号”项')</script>");
                    return;
                }
                //检查：考核等第
                if (!xlsColList.Contains("考核等第"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL表中未包含“考核等第”项')</script>");
                    return;
                }
                #endregion

                #region 绑定
                GridView1.Visible = true;

                //生成10行临时表
                DataSet ds1 = dsinfo.Ds;
                // Clone copies only the schema, so the preview starts empty. At most 10 rows are
                // copied, each cell stored as its string form: 25 data rows show 10, and 4 rows
                // show 4.
                DataTable table_data = ds1.Tables["all"].Clone();
                int nr = 10;
                if (ds1.Tables["all"].Rows.Count < 10)
                {
                    nr = ds1.Tables["all"].Rows.Count;
                }
                for (int i = 0; i < nr; i++)
                {
                    DataRow myrow = table_data.NewRow();
                    for (int j = 0; j < ds1.Tables["all"].Columns.Count; j++)
                    {
                        myrow[j] = ds1.Tables["all"].Rows[i][j].ToString();
                    }
                    table_data.Rows.Add(myrow);
                }
                //将临时表作为GridView的数据源绑定
                GridView1.DataSource = table_data;
                GridView1.DataBind();
                #endregion

                // The full DataSet, not the preview, is kept for BtLoad2Click. The year is not
                // stored; it is read again from the dropdown at import time.
                Session["paper"] = dsinfo.Ds;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您导入的是" + ddlAssessyears.Text + "年的考核数据，EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行。')</script>");
                lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
                divview.Visible = true;
            }
            else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>"); }
            #endregion
            #endregion
        }
        #region 提交导入数据
        /// <summary>
        /// 导入数据
        /// 点击事件
        /// </summary>
        protected void BtLoad2Click(object sender, EventArgs e)
        {
            #region 导入数据
            // Reads the DataSet stored by BtLoad1Click and sends it with the dropdown's current
            // year, trimmed.
            DataSet ds = (DataSet)Session["paper"];
            trinfo = rl_assessBLL.UpdateAll(ds, ddlAssessyears.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Zero successful rows is reported as a finished import with no staff updated, not as
            // an error.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功更新 '+'" + trinfo.SuccessRows.ToString() + "'+'名人员信息。')</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导入完成，但没有员工数据更新。')</script>");
            }

            divview.Visible = false;
            #endregion
        }
        #endregion
        #endregion

        /// <summary>
        /// 绑定列时设置样式
        /// 创建行内对象事件
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Splits 100 per cent by integer division, so 7 cells get 14% each and the widths add
            // up to 98%.
            int con = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + con.ToString(mg.Cu()) + "%");
            }
        }
    }
}
