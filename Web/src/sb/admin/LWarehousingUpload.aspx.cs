/*
 * Imports warehousing rows from an uploaded Excel file in two postbacks. BtLoad1Click saves the
 * file to a temp folder, parses it, previews at most 10 rows, validates it with CheckDs and, if it
 * passes, stores the checked DataSet in Session["paper"] and shows btLoad2. BtLoad2Click imports
 * that set under the manager's name and reports the count. When rows fail, it replaces
 * Session["paper"] with the error rows so btExcel can export them; btSn exports the set's "sn"
 * table.
 */
using System;
using System.Data;

namespace Web.sb.admin
{
    public partial class LWarehousingUpload : System.Web.UI.Page
    {
        GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        SB.BLL.SBWarehousing warehousingBLL = new SB.BLL.SBWarehousing();
        /// <summary>
        /// Replaced from Session["mg"] on every request; its Cu() formats the numbers shown on this
        /// page.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, so mg is always the logged-in user.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
        }

        protected void BtLoad1Click(object sender, EventArgs e)
        {
            // Resetting first means a rejected or failed upload leaves no earlier set that btLoad2
            // or btExcel could act on.
            Session.Remove("paper");
            btExcel.Visible = false;
            btLoad2.Visible = false;

            string fileExt = "";
            string fileName = FileUpload1.FileName;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            // A name without a dot skips the extension check, and the file is saved with no
            // extension.
            int intr = fileName.LastIndexOf(".");
            if (intr >= 0)
            {
                fileExt = fileName.Substring(intr).ToLower();
                if (fileExt != ".xls" && fileExt != ".xlsx")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }

            string upfilePath = LsC.FileMappath() + @"temp";
            if (System.IO.Directory.Exists(upfilePath) == false)
            {
                System.IO.Directory.CreateDirectory(upfilePath);
            }
            // "hh" is the 12-hour clock, so uploads at 03:04:05 and 15:04:05 both write 030405
            // plus the extension.
            string fullFileName = upfilePath + @"\" + DateTime.Now.ToString("hhmmss") + fileExt;
            FileUpload1.SaveAs(fullFileName);

            dsinfo = xlsBLL.UploadFileXls(fullFileName);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            // The parsed workbook is expected as a table named "all"; the row count is shown even
            // when it is 0.
            lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
            if (dsinfo.Ds.Tables["all"].Rows.Count > 0)
            {
                DataSet ds = dsinfo.Ds;

                //预览集
                DataTable dtSource = ds.Tables["all"].Clone();
                // The preview holds at most 10 rows: a 25-row sheet previews 10, and a 4-row sheet
                // previews 4.
                int rowslength = 10;
                if (ds.Tables["all"].Rows.Count < 10) { rowslength = ds.Tables["all"].Rows.Count; }
                for (int rowNum = 0; rowNum < rowslength; rowNum++)
                {
                    DataRow dr = dtSource.NewRow();
                    for (int c = 0; c < ds.Tables["all"].Columns.Count; c++)
                    {
                        // Copies each cell as text into the cloned schema, so the preview is
                        // detached from the set that gets validated.
                        dr[c] = ds.Tables["all"].Rows[rowNum][c].ToString();
                    }
                    dtSource.Rows.Add(dr);
                }
                GridView1.DataSource = dtSource;
                GridView1.DataBind();
                GridView1.Visible = true;

                // ds still refers to the parsed set, while dsinfo is replaced by CheckDs's result.
                dsinfo = warehousingBLL.CheckDs(dsinfo.Ds);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                // The duplicate-serial table is read from ds; finding rows only warns the user and
                // enables btSn, and does not block the import.
                if (ds.Tables["sn"].Rows.Count > 0)
                {
                    btSn.Visible = true;
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统中存在相同序列号设备，您可以导出列表查看，也可以直接导入。')</script>");
                }
                else
                {
                    btSn.Visible = false;
                }

                // The set is stored only after validation passes, and that is also when the import
                // button appears.
                Session["paper"] = dsinfo.Ds;
                btLoad2.Visible = true;
            }
            else
            {
                // An empty sheet leaves Session["paper"] cleared and btLoad2 hidden.
                GridView1.Visible = false;
            }

        }

        protected void BtLoad2Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbRowsNum1.Text = "";
            btLoad2.Visible = false;
            btSn.Visible = false;

            DataSet ds = (DataSet)Session["paper"];
            // Only a set whose first table is named "all" is imported; any other set gets the
            // alert asking for a new file.
            if (ds.Tables[0].TableName == "all")
            {
                // The result carries the imported row count in DsRowsCount and the rows that
                // failed in its first table.
                dsinfo = warehousingBLL.UploadWarehousing(ds, mg.MgName);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    GridView1.Visible = false;
                    // On failure the stored set is dropped, so the user has to upload the file
                    // again.
                    Session.Remove("paper");
                    return;
                }

                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "'+' 行。')</script>");
                btLoad2.Visible = false;
                
                Session.Remove("paper");
                // The failed rows are shown and stored in Session["paper"] so that BtExcelClick
                // can export them.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                    lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                    GridView1.DataSource = dsinfo.Ds;
                    GridView1.DataBind();
                    Session["paper"] = dsinfo.Ds;
                    btExcel.Visible = true;
                }
                else
                {
                    GridView1.Visible = false;
                    lbRowsNum1.Text = "";
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请重新选择EXCEL文件后导入。')</script>");
            }
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            DataSet ds = (DataSet)Session["paper"];
            if (ds == null)
            {
                btExcel.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请重新选择EXCEL文件后导入。')</script>");
                return;
            }
            // The set is removed before export, so a second click shows the alert instead of
            // exporting again.
            Session.Remove("paper");
            LsC.DtToExcel(ds.Tables[0], this.Page);
        }

        protected void BtSnClick(object sender, EventArgs e)
        {
            // Reads the "sn" table from the set BtLoad1Click stored; BtLoad2Click hides btSn once
            // an import runs.
            DataTable dt = ((DataSet)Session["paper"]).Tables["sn"];
            LsC.DtToExcel(dt, this.Page);
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");

            // The cell count sets the width, so 8 columns give 12% each.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
