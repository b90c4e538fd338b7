/*
 * Runs a two-step staff import from an uploaded Excel file for a session whose rank is the
 * super-administrator rank, then offers Excel downloads of the result. The first button saves the
 * upload to a temp folder and parses it into a DataSet with a table named "all". It then validates
 * the columns through the department BLL, previews up to ten rows and keeps the whole DataSet in
 * Session["paper"]. The second button reads that DataSet back, can rewrite passwords and
 * departments, inserts staff, and stores any rows it reports as duplicates in Session["paper"] for
 * the export button. Each handler repeats the rank check because Page_Load only queues a
 * client-side alert and the postback event still runs.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class LStaffUpload : System.Web.UI.Page
    {
        /// <summary>
        /// The page object is built anew for every request, so these fields hold state only for one
        /// request; anything needed across the two steps goes through Session.
        /// </summary>
        readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        readonly GARTATRO.BLL.LSDepartment departmentBLL = new GARTATRO.BLL.LSDepartment();
        Mg mg = new Mg();
        TransitInfo trinfo = new TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly LsClass LsC = new LsClass(); readonly Password psd = new Password();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below only runs
            // when the session holds a value.
            if (Session["mg"] == null) { Response.Redirect("Default.aspx"); }
            mg = (Mg)Session["mg"];
            // The script runs in the browser after rendering and does not stop server-side event
            // handlers, which is why each handler checks the rank again.
            if (!IsSuperAdmin())
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
            }
        }
        private bool IsSuperAdmin()
        {
            // Exact ordinal comparison on the rank text; a null rank gives false.
            return mg != null && string.Equals(mg.MgRank, "超级管理员");
        }
        protected void BtLoad1Click(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) { return; }
            // Clearing the grid and hiding the step-two controls first means an upload that fails
            // validation leaves nothing from an earlier import to act on.
            GridView1.DataSource = null;
            GridView1.DataBind();
            btLoad2.Visible = false; cbDepartment.Visible = false; cbPassword.Visible = false; btExcel.Visible = false;
            string strx = "", filename = FileUpload1.FileName;
            if (string.IsNullOrWhiteSpace(filename)) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择文件。')</script>"); return; }
            int ix = filename.LastIndexOf(".");
            if (ix >= 0)
            {
                // The extension is lower-cased before the check, so ".XLSX" is accepted.
                strx = filename.Substring(ix).ToLower();
                if (strx != ".xls" && strx != ".xlsx")
                { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>"); return; }
            }
            //在服务器temp文件夹创建文件
            string dirPath = LsC.FileMappath() + "temp";
            if (!Directory.Exists(dirPath)) { Directory.CreateDirectory(dirPath); }
            // The name uses the 12-hour clock, so an upload at 14:05:09 saves as "020509" plus the
            // extension.
            string wjm = dirPath + "\\" + System.DateTime.Now.ToString("hhmmss", mg.Cu()) + strx;
            FileUpload1.SaveAs(wjm);
            // A non-null StrException marks a parse failure, and its text is shown as the alert.
            dsinfo = xlsBLL.UploadFileXls(wjm);
            if (dsinfo.StrException != null)
            { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            if (dsinfo.Ds.Tables["all"].Rows.Count > 0)
            {
                if (!dsinfo.Ds.Tables["all"].Columns.Contains("人员编号"))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查EXCEL文件中是否存在“人员编号”列。')</script>"); return;
                }
                // SelectDepartment reports the first failing column as a code in StrStaffNum and
                // the row number in DsRowsCount.
                dsinfo = departmentBLL.SelectDepartment(dsinfo);
                // Each code names one column; the alert quotes the row number, the count is reset
                // and the method returns before anything is stored in Session, so step two stays
                // hidden.
                switch (dsinfo.StrStaffNum)
                {
                    case "nozhengjian":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“人员编号”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                        dsinfo.DsRowsCount = 0; return;
                    case "nologinid":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“登录名”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                        dsinfo.DsRowsCount = 0; return;
                    case "nopassword":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“密码”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                        dsinfo.DsRowsCount = 0; return;
                    case "nocardid":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“智能卡”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                        dsinfo.DsRowsCount = 0; return;
                    case "noname":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“姓名”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                        dsinfo.DsRowsCount = 0; return;
                    case "nodepartment":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“所属机构”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                    dsinfo.DsRowsCount = 0; return;
                    case "notel":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“电话”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                        dsinfo.DsRowsCount = 0; return;
                    case "noemail":
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中“邮箱”列第" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "行数据有误，请检查。')</script>");
                        dsinfo.DsRowsCount = 0; return;
                    default:
                        // Password normalising only happens when a password column exists;
                        // afterwards DsRowsCount is the number of rows whose password DsFormant
                        // changed, and a value above zero reveals the download button for that
                        // updated data.
                        if (dsinfo.Ds.Tables["all"].Columns.Contains("密码"))
                        {
                            dsinfo = staffBLL.DsFormant(dsinfo.Ds);
                            if (dsinfo.DsRowsCount > 0)
                            {
                                lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据，其中 " + dsinfo.DsRowsCount.ToString() + " 行数据的密码因不合规范被智能更新，您可以修改EXCEL文件内容重新导入，或下载更新后的数据备用。";
                                btEXCEL_Staffup.Visible = true;
                            }
                            else { lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据。"; }
                        } DataSet Ds = dsinfo.Ds; DataTable dtx = Ds.Tables["all"].Clone();
                        // The preview is capped at ten rows: 25 rows show 10, 3 rows show 3.
                        int rowsShown = 10; if (Ds.Tables["all"].Rows.Count < 10) { rowsShown = Ds.Tables["all"].Rows.Count; }
                        for (int i = 0; i < rowsShown; i++)
                        {
                            DataRow dr = dtx.NewRow();
                            // Each cell is copied as text into the cloned schema, so the grid gets
                            // only the preview while the full DataSet goes to Session below.
                            for (int j = 0; j < Ds.Tables["all"].Columns.Count; j++) { dr[j] = Ds.Tables["all"].Rows[i][j].ToString(); }
                            dtx.Rows.Add(dr);
                        }
                        GridView1.DataSource = dtx; GridView1.DataBind();
                        Session["paper"] = dsinfo.Ds;
                        btLoad2.Visible = true; cbPassword.Visible = true; cbDepartment.Visible = true; GridView1.Visible = true; btExcel.Visible = false; break;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>");
            }
        }
        /// <summary>
        /// Inside a member that is itself marked obsolete, no warning is raised for the obsolete
        /// hashing call below.
        /// </summary>
        [Obsolete]
        protected void BtLoad2Click(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) { return; }
            // Relies on BtLoad1Click having stored the DataSet; this button is only made visible
            // at the end of that step.
            DataSet paper = (DataSet)Session["paper"];
            if (paper.Tables["all"].Columns.Contains("密码"))
            {
                if (cbPassword.Checked)
                {
                    //智能加密
                    for (int i = 0; i < paper.Tables["all"].Rows.Count; i++)
                    {
                        // Each plain password becomes an MD5 hex string, which Psd combines with
                        // the staff number, so the stored value depends on both columns.
                        string passWord = FormsAuthentication.HashPasswordForStoringInConfigFile(paper.Tables["all"].Rows[i]["密码"].ToString(), "MD5");
                        paper.Tables["all"].Rows[i]["密码"] = psd.Psd(paper.Tables["all"].Rows[i]["人员编号"].ToString(), passWord);
                    }
                }
            }
            if (cbDepartment.Checked)
            {
                // A failed department update only raises an alert; the staff insert below still
                // runs.
                trinfo = departmentBLL.UpdateDepartmentAndPost(paper);
                if (trinfo.StrException != null)
                { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('自动更新所属机构异常。')</script>"); }
                // The department table is dropped so it is not passed to the insert.
                paper.Tables.Remove("depart");//删除机构表释放内存
            }
            // InsStaff returns the inserted count in DsRowsCount and the rows it did not insert in
            // Ds.Tables["all"].
            dsinfo = staffBLL.InsStaff(paper);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                // On failure Session is cleared, so the import has to restart from the upload
                // step.
                GridView1.Visible = false; Session.Remove("paper"); return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('成功更新 '+'" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "'+' 行。')</script>");
            btLoad2.Visible = false; cbDepartment.Visible = false; cbPassword.Visible = false; Session.Remove("paper");
            if (dsinfo.Ds.Tables["all"].Rows.Count > 0)
            {
                lbRowsNum1.Text = "重复人员数据 " + dsinfo.Ds.Tables["all"].Rows.Count + " 行。见下表："; lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                for (int i = 0; i < dsinfo.Ds.Tables["all"].Rows.Count; i++)
                {
                    // Passwords are masked before the rows are shown and stored back in Session,
                    // so the export below does not carry them.
                    if (dsinfo.Ds.Tables["all"].Columns.Contains("密码")) { dsinfo.Ds.Tables["all"].Rows[i]["密码"] = "密码不显示"; }
                }
                GridView1.DataSource = dsinfo.Ds; GridView1.DataBind(); GridView1.Visible = true; btExcel.Visible = true; Session["paper"] = dsinfo.Ds;
            }
            else
            {
                GridView1.Visible = false; btExcel.Visible = false; lbRowsNum1.Text = "";
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The current colour is saved in a page-global variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) { return; }
            DataSet paper = (DataSet)Session["paper"];
            // Only the first table is exported, and Session is cleared afterwards, so a second
            // click needs a fresh import.
            LsC.DtToExcel(paper.Tables[0], Page);
            Session.Remove("paper");
        }

        protected void BtEXCELStaffupClick(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) { return; }
            // This is the DataSet stored in step one, holding the passwords DsFormant rewrote.
            DataSet ds = (DataSet)Session["paper"];
            //在服务器temp文件夹创建文件
            string dirPath = LsC.FileMappath() + "temp";
            if (!Directory.Exists(dirPath)) { Directory.CreateDirectory(dirPath); }
            // The name is a 14-digit 24-hour timestamp followed by a random number from 0 to 9998,
            // then ".xls".
            string wjm = dirPath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + new System.Random().Next(9999).ToString() + ".xls";
            try
            {
                // WriteExcel writes the DataSet to the path; a non-null StrException stops before
                // the file is opened.
                trinfo = xlsBLL.WriteExcel(ds, wjm);
                if (trinfo.StrException != null)
                { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                using (System.IO.FileStream fs = new System.IO.FileStream(wjm, FileMode.OpenOrCreate))
                {
                    Response.Clear(); Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The download name is URL-encoded as UTF-8 so the Chinese file name survives
                    // the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("智能更新密码后的人员信息表", Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/ms-excel";
                    byte[] buff = new byte[fs.Length];
                    fs.Read(buff, 0, (int)fs.Length);
                    Response.BinaryWrite(buff);
                    Response.Flush();
                    // SuppressContent keeps the page markup from being appended after the binary
                    // file.
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();
                    fs.Close(); fs.Dispose();
                }
            }
            catch { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>"); }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell widths share 100 percent by integer division, so 7 cells get 14% each and 98%
            // in total.
            e.Row.Style.Add("word-break", "overflow-wrap"); int cellsInts = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++) { e.Row.Cells[i].Attributes.Add("style", "width:" + cellsInts.ToString(mg.Cu()) + "%"); }
        }
    }
}
