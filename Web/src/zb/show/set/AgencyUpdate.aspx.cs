/*
 * Imports agency records from an uploaded Excel workbook across two postbacks. BtLoad1Click saves
 * the upload under a temp folder, parses it with LSXls, shows its table "all" and runs
 * ZBAgency.CheckDs. Only when CheckDs returns an empty string is the DataSet kept in
 * Session["paper"] and btLoad2 shown. BtLoad2Click takes that DataSet from the session, passes it
 * to ZBAgency.Upload, reports the imported count and lists the rows returned in the result's first
 * table. Page_Load checks every request for the session's Mg object and the named permission but
 * binds nothing.
 */
using ZB.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;


namespace Web.zb.show.set
{
    public partial class AgencyUpdate : System.Web.UI.Page
    {
        readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        readonly LSPermission LSPermissionBLL = new LSPermission();
        /// <summary>
        /// Parses a saved workbook into a DataSetInfo.
        /// </summary>
        readonly LSXls xlsBLL = new LSXls();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Supplies the base path under which uploads are stored.
        /// </summary>
        readonly LsClass LsC = new LsClass();
        //装载EXCEL
        protected void BtLoad1Click(object sender, EventArgs e)
        {
            DivErr.InnerHtml = string.Empty;
            // Any earlier validated set is dropped and btLoad2 hidden first, so a failed reload
            // cannot lead to importing the previous data.
            Session.Remove("paper");
            btLoad2.Visible = false;
            string fileTypeStr = "";
            string filenameshort = FileUpload1.FileName;//获取文件名
            if (string.IsNullOrWhiteSpace(filenameshort))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            // For "Book.XLSX" the last dot gives ".xlsx" after lowercasing, which passes; a name
            // with no dot leaves fileTypeStr empty and skips the check.
            int intindex = filenameshort.LastIndexOf(".");//获取文件名中最后一个“.”的索引 
            if (intindex >= 0)
            {
                fileTypeStr = filenameshort.Substring(intindex).ToLower();//截取文件后缀名并转换为小写
                if ((fileTypeStr != ".xls") && (fileTypeStr != ".xlsx"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }
           
            
            // The temp folder is created the first time it is needed.
            string tempFolder = LsC.FileMappath() + "temp";
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            // The saved name is the 12-hour clock time plus the extension: an upload at 14:05:09
            // becomes 020509.xlsx.
            string savetoname = tempFolder + "\\" + System.DateTime.Now.ToString("hhmmss") + fileTypeStr;
            FileUpload1.SaveAs(savetoname);
            dsinfo = xlsBLL.UploadFileXls(savetoname);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The parsed sheet is shown before validation so the rows that the error list refers
            // to are visible.
            GridView1.DataSource = dsinfo.Ds.Tables["all"];
            GridView1.DataBind();
            //检查数据正确性
            string strds = ZBAgencyBLL.CheckDs(dsinfo.Ds);
            // CheckDs returns an empty string when the data passes; otherwise its text is put into
            // DivErr as HTML and the set is not stored.
            if (strds != string.Empty)
            {
                DivErr.InnerHtml = strds;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL文件存在错误，请查看页面提示的错误信息。')</script>");
                return;
            }

            // Only a set that passed CheckDs reaches the session, and btLoad2 imports from here.
            Session["paper"] = dsinfo.Ds;
            btLoad2.Visible = true;

        }

        //装载数据库
        protected void BtLoad2Click(object sender, EventArgs e)
        {
            // Checked here as well because mg formats the count below; an expired session goes to
            // the admin start page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            lbRowsNum1.Text = "";
            btLoad2.Visible = false;
            DataSet ds = (DataSet)Session["paper"];
            // The result carries the imported count in DsRowsCount and the rejected rows in its
            // first table.
            dsinfo = ZBAgencyBLL.Upload(ds);
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "'+' 行。')</script>");
            btLoad2.Visible = false;
            // The stored set is removed after one import, so importing again needs a new upload.
            Session.Remove("paper");
            // Any rejected rows are shown under a red note asking to check for duplicates;
            // otherwise the grid is cleared.
            if (dsinfo.Ds.Tables[0].Rows.Count>0)
            {
                lbRowsNum1.Text = "导入错误" + dsinfo.Ds.Tables[0].Rows.Count.ToString() + "行，请检查数据是否有重复。明细见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                lbRowsNum1.Text = "";
            }
            
        }

        //EXCEL装载数据库绑定表
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous colour is kept in the page-wide script variable c and restored on
                // mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //创建表
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            //加宽度
            int columnswith = 100 / e.Row.Cells.Count;
            // Each cell gets 100 divided by the cell count by integer division, so 3 columns give
            // 33% each; no column is hidden on this page.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + columnswith.ToString(mg.Cu()) + "%");
            }
        }


    /// <summary>
    /// Same check as the list page; nothing is bound on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                Response.End();
                return;
            }
        }
    }
}
