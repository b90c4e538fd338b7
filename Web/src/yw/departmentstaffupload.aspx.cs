/*
 * Lets a signed-in manager bulk-import staff records from an Excel workbook in two steps. btLoad1
 * saves the upload to the temp folder and reads it through LS_xls into a DataSet whose "all" table
 * holds the sheet rows. It checks the required columns and each cell through LS_Departmentandpost,
 * adjusts passwords, and checks every row's 单位类别 against the manager's industry permissions. It
 * then shows a preview of up to ten rows and stores the DataSet in Session["paper"]. btLoad2 reads
 * that DataSet back, optionally hashes passwords and updates departments, inserts through
 * LS_Staff.insstaff, and on partial failure puts the failed rows in Session["paper"] for btExcel
 * to download.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.IO;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.yw
{
    /// <summary>
    /// Code-behind whose protected fields bind to same-named server controls in the markup; the
    /// other fields are recreated on every request, so anything that must survive between button
    /// clicks is kept in Session ("mg" for the manager, "paper" for the pending import).
    /// </summary>
    public class departmentstaffupload : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbFailMessage;
        protected Panel Panel3;
        protected FileUpload FileUpload1;
        protected Button btLoad1;
        protected Label lbRowsNum1;
        protected Button btEXCEL_Staffup;
        protected System.Web.UI.WebControls.Image Image1;
        protected GridView GridView1;
        protected Button btLoad2;
        protected CheckBox cbPassword;
        protected CheckBox cbDepartment;
        protected Button btExcel;

        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.BLL.LS_Departmentandpost departmentBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// trinfo and dsinfo are result carriers reused by each handler; a BLL call reports failure
        /// through strException, which the handlers check before reading ds.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GZ.BLL.GZ_Permission gz_permissionBLL = new GZ.BLL.GZ_Permission();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        /// <summary>
        /// On first load only, sends users without a session manager to the login page and hides
        /// the upload panel when the manager has no industry rows, so such managers never reach the
        /// import controls.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect(url) ends the request, so the cast below only runs when a
                // manager is in session.
                if (Session["mg"] == null) Response.Redirect("../default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = this.gz_permissionBLL.selectpermission_Industry(this.mg.mgid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                 }
                if (dsinfo.ds.Tables[0].Rows.Count == 0) this.Panel3.Visible = false;
            }
        }
        protected void btLoad1_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Clears any earlier preview and hides the second-step controls first, so a validation
            // failure below leaves only the upload controls visible.
            GridView1.DataSource = null;
            GridView1.DataBind();
            btLoad2.Visible = false;
            this.cbDepartment.Visible = false;
            this.cbPassword.Visible = false;
            this.btExcel.Visible = false;
            string fileType = "";
            string filename = this.FileUpload1.FileName;
            if (filename == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            else
            {
                // The extension is taken from the last dot and lower-cased, e.g. "Staff.XLSX"
                // gives ".xlsx" and passes; a name with no dot skips the check and is saved with
                // an empty extension.
                int row = filename.LastIndexOf(".");
                if (row >= 0)
                {
                    fileType = filename.Substring(row).ToLower();
                    if (fileType != ".xls" && fileType != ".xlsx")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                        return;
                    }
                }
                string pathtemp = lspub.filemappath() + "temp";
                if (!System.IO.Directory.Exists(pathtemp)) System.IO.Directory.CreateDirectory(pathtemp);
                // The saved name is the current time in 12-hour hhmmss form plus the extension,
                // e.g. 3:15:42 PM gives "031542.xlsx".
                string path = pathtemp + "\\" + System.DateTime.Now.ToString("hhmmss") + fileType;
                FileUpload1.SaveAs(path);

                 

                dsinfo = xlsBLL.uploadfile_xls(path);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables["all"].Rows.Count == 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>");
                    return;
                }
                // 人员编号, 单位类别 and 单位 must all be present; other columns such as 密码 are optional
                // here.
                if (!dsinfo.ds.Tables["all"].Columns.Contains("人员编号") || !dsinfo.ds.Tables["all"].Columns.Contains("单位类别") || !dsinfo.ds.Tables["all"].Columns.Contains("单位"))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查EXCEL文件中是否存在人员编号、单位类别和单位三列。')</script>");
                    return; 
                }
                // SelectDepartment reports the first bad cell through strstaffnum, a code naming
                // the column, and dsrowscount, the row number shown in the alert; any code not
                // listed below falls through and processing continues.
                dsinfo = departmentBLL.SelectDepartment(dsinfo);
                switch (dsinfo.strstaffnum.Trim())
                {
                    case "nozhengjian":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“人员编号”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0;
                        return;
                    case "nologinid":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“登录名”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0; 
                        return;
                    case "nopassword":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“密码”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0; 
                        return; 
                    case "noname":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“姓名”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0; 
                        return; 
                    case "noindustry":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“单位类别”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0; 
                        return; 
                    case "nodepartment":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“单位”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0; 
                        return; 
                    case "notel":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“电话”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0; 
                        return;
                    case "noemail":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“邮箱”列第" + dsinfo.dsrowscount.ToString() + "行数据有误，请检查。')</script>");
                        dsinfo.dsrowscount = 0; 
                        return; 
                }
                
                
                // Only sheets with a 密码 column go through dsformant; its dsrowscount is the number
                // of rows whose password it replaced, and a positive count reveals btEXCEL_Staffup
                // so the adjusted sheet can be downloaded. Without this column the DataSet from
                // SelectDepartment is kept as is.
                if (dsinfo.ds.Tables["all"].Columns.Contains("密码"))
                {
                    dsinfo = staffBLL.dsformant(dsinfo.ds);
                    if (dsinfo.dsrowscount > 0)
                    {
                        this.lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.ds.Tables["all"].Rows.Count + " 行数据，其中 " + dsinfo.dsrowscount + " 行数据的密码因不合规范被智能更新，您可以修改EXCEL文件内容重新导入，或下载更新后的数据备用。";
                        btEXCEL_Staffup.Visible = true;
                    }
                    else
                    {
                        this.lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.ds.Tables["all"].Rows.Count + " 行数据。";
                    }
                }
            

                // Holds on to the validated data because dsinfo is reused for the permission query
                // next.
                DataSet ds2 = dsinfo.ds;

                dsinfo = this.gz_permissionBLL.selectpermission_Industry(this.mg.mgid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Collects the manager's permitted 单位类别 values; an empty list means no bulk-import
                // permission at all.
                string[] arr = new string[dsinfo.ds.Tables[0].Rows.Count];
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++) arr[i] = dsinfo.ds.Tables[0].Rows[i]["单位类别"].ToString();
                }
                // Every sheet row's 单位类别 must match a permitted value exactly; the first miss
                // stops processing and is reported 1-based, e.g. the row at index 0 is reported as
                // row 1.
                if (arr.Length > 0)
                {
                    for (int i = 0; i < ds2.Tables["all"].Rows.Count; i++)
                    {
                        if (!arr.Contains(ds2.Tables["all"].Rows[i]["单位类别"].ToString()))
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL表中有管理权限之外的人员，第一个出错行：" + (i + 1).ToString() + "')</script>");
                            return;
                        }
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有批量导入人员权限。')</script>");
                    return;
                }


                // Clone copies only the schema; the preview copies the first ten rows as strings,
                // e.g. 25 rows show 10 and 4 rows show 4.
                DataTable dt = ds2.Tables["all"].Clone();
                int count = 10;
                if (ds2.Tables["all"].Rows.Count < 10) count = ds2.Tables["all"].Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    DataRow dr = dt.NewRow();
                    for (int j = 0; j < ds2.Tables["all"].Columns.Count; j++)
                    {
                        dr[j] = ds2.Tables["all"].Rows[i][j].ToString();
                    }
                    dt.Rows.Add(dr);
                }
                GridView1.DataSource = dt;
                GridView1.DataBind();
                // The full DataSet, not the preview, is what btLoad2 imports and btEXCEL_Staffup
                // downloads.
                Session["paper"] = ds2;

                btLoad2.Visible = true;
                cbPassword.Visible = true;
                cbDepartment.Visible = true;
                GridView1.Visible = true;
                btExcel.Visible = false;
            }
        }
        /// <summary>
        /// Second step: imports the DataSet that btLoad1 stored in Session["paper"], so it requires
        /// btLoad1 to have succeeded in this session.
        /// </summary>
        protected void btLoad2_Click(object sender, EventArgs e)
        {
            string hyjj = "";
            if (Session["mg"] == null) Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = this.gz_permissionBLL.selectpermission(this.mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // hyjj stays empty unless the manager's 权限 is "无"; then it becomes the manager's 单位类别
            // values joined by '|', e.g. rows A and B give "A|B", and is passed to insstaff.
            if (dsinfo.ds.Tables[0].Rows[0]["权限"].ToString() == "无")
            {
                dsinfo = this.gz_permissionBLL.selectpermission_Industry(this.mg.mgid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++) sb.Append(dsinfo.ds.Tables[0].Rows[j]["单位类别"].ToString() + "|");
                if (sb.Length > 0) hyjj = sb.ToString().Remove(sb.ToString().Length - 1);
            }
            DataSet dsimport = (DataSet)Session["paper"];

            if (dsimport.Tables["all"].Columns.Contains("密码"))
            {
                // When cbPassword is checked, each plain password is replaced by MD5(MD5(password)
                // + hz) as upper-case hex. hz is the decimal text of bytes 1 and 3 from
                // Decryppasbyte followed by the last two characters of 人员编号; e.g. bytes 12 and 7
                // with 人员编号 "A0457" give hz "12757". 人员编号 needs at least two characters for the
                // Substring.
                if (this.cbPassword.Checked)
                {
                    byte[] salt = publicBLL.Decryppasbyte();
                    for (int i = 0; i < dsimport.Tables["all"].Rows.Count; i++)
                    {
                        string hz = salt[1].ToString() + salt[3].ToString() + dsimport.Tables["all"].Rows[i]["人员编号"].ToString().Substring(dsimport.Tables["all"].Rows[i]["人员编号"].ToString().Length - 2, 2);
                        dsimport.Tables["all"].Rows[i]["密码"] = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(dsimport.Tables["all"].Rows[i]["密码"].ToString(), "MD5") + hz, "MD5");
                    }
                }
            }
            

            // When cbDepartment is checked, departments and posts are updated from the sheet
            // first; the result passes through OlderInfo.Old to become a transitinfo. The "depart"
            // table expected in dsimport at that point is removed before the staff insert.
            if (this.cbDepartment.Checked)
            {
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(this.departmentBLL.UpdateDepartmentAndPost(dsimport));
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                dsimport.Tables.Remove("depart");
            }

            // insstaff returns the imported row count in dsrowscount and the rows that failed in
            // the first table of ds.
            dsinfo = staffBLL.insstaff(dsimport, hyjj);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                GridView1.Visible = false;
                // On failure the pending import is discarded, so a retry must start again with
                // btLoad1.
                Session.Remove("paper");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + "'+' 行。')</script>");
            btLoad2.Visible = false;
            cbDepartment.Visible = false;
            cbPassword.Visible = false;
            Session.Remove("paper");
            // When some rows failed, they are shown in the grid and stored in Session["paper"] in
            // place of the import, so btExcel downloads exactly those rows.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.lbRowsNum1.Text = "导入错误 " + dsinfo.ds.Tables[0].Rows.Count + " 行。见下表：";
                this.lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                for (int i = 0; i < dsinfo.ds.Tables["all"].Rows.Count; i++)
                {
                    if (dsimport.Tables["all"].Columns.Contains("密码")) dsimport.Tables["all"].Rows[i]["密码"] = "密码不显示";
                }
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                GridView1.Visible = true;
                btExcel.Visible = true;
                Session["paper"] = dsinfo.ds;
            }
            else
            {
                GridView1.Visible = false;
                btExcel.Visible = false;
                this.lbRowsNum1.Text = "";
            }
            
        }
        /// <summary>
        /// Adds a hover highlight to data rows; the previous background is kept in the page-level
        /// script variable c and restored on mouseout.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Takes the failed-row DataSet out of session, writes it through Write_excel to a new .xls
        /// in the temp folder, and streams it back as an attachment named 错误人员数据列表.xls.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet dst = new DataSet();
            dst = (DataSet)Session["paper"];
            Session.Remove("paper");
            string path = lspub.filemappath() + "temp";
            if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);
            // The name joins a yyyyMMddHHmmss timestamp with Random.Next(9999), a value from 0 to
            // 9998, to tell apart exports made in the same second.
            string filename = path + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new System.Random().Next(9999) + ".xls";
            try
            {
                trinfo = xlsBLL.Write_excel(dst, filename);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                using (FileStream fs = new FileStream(filename, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The download name is URL-encoded as UTF-8 so the Chinese file name survives
                    // the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode("错误人员数据列表", System.Text.Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/ms-excel";
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    // Response.End ends the request by throwing ThreadAbortException, so the lines
                    // after it do not run; the using block still disposes the stream.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>");
            }

        }
        /// <summary>
        /// Downloads the sheet with passwords adjusted by dsformant; unlike btExcel it leaves
        /// Session["paper"] in place so the import can still go ahead afterwards.
        /// </summary>
        protected void btEXCEL_Staffup_Click(object sender, EventArgs e)
        {
            DataSet dst = new DataSet();
            dst = (DataSet)Session["paper"];
            string path = lspub.filemappath() + "temp";
            if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);
            string filename = path + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new System.Random().Next(9999) + ".xls";
            try
            {
                trinfo = xlsBLL.Write_excel(dst, filename);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                using (FileStream fs = new FileStream(filename, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode("智能更新密码后的人员信息表", System.Text.Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/ms-excel";
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>");
            }
            
        }
    }
}
