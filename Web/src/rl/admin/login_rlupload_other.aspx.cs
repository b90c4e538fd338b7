/*
 * Imports extra staff fields from an Excel sheet by letting the user map each configured project
 * item to a sheet column. On first load the configured items are bound to DataList1 with a
 * staff-number entry, target name "A1", inserted at the top. Uploading parses the sheet, fills
 * every item's drop-down with the sheet's column names, preselects a column whose name equals the
 * item's label, previews up to ten rows and keeps the full DataSet in Session["paper"]. Committing
 * turns the chosen mappings into two parallel arrays of target names and sheet column names for
 * the other-info BLL. The image button writes and downloads a sample sheet built from the same
 * item list.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LS;
using System.IO;

namespace Web.rl.admin
{
    public partial class login_rlupload_other : System.Web.UI.Page
    {
        private RL.BLL.RL_ProjectB projectbBLL = new RL.BLL.RL_ProjectB();
        private GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private RL.BLL.RL_Otherinfo rl_otherinfoBLL = new RL.BLL.RL_Otherinfo();
        
        private lspublic lspub = new lspublic();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
       


        protected void Page_Load(object sender, EventArgs e)
        {
            //权限控制判断
            //_____________________________________________________
            //检测是否余权限进行此项操作
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)(Session["mg"]);
            // Same rank check as the assessment import: a substring match on either of two role
            // names, and on a postback Response.End stops the request before any handler.
            if (mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("人力资源管理员"))
            {

            }
            else
            {
                if (this.Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            //_____________________________________________________
            if (!this.Page.IsPostBack)
            {
                // The item list is bound only on first load; its rows and drop-downs then come
                // back through view state, and btLoad1_Click and btLoad2_Click read them by index.
                viewXiangmu();
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }

        /// <summary>
        /// An error or an empty item list stops with an alert and leaves DataList1 unbound, so the
        /// upload step has no mapping rows to fill.
        /// </summary>
        private void viewXiangmu()
        {
            dsinfo = projectbBLL.selectFieldList();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先在系统中添加项目')</script>");
                return;
            }
            // The staff-number entry goes at index 0 because btLoad2_Click treats item 0 as the
            // required key and sends it under the target name A1.
            DataRow rows = dsinfo.ds.Tables[0].NewRow();
            rows["project"] = "人员编号";
            rows["columnname"] = "A1";
            dsinfo.ds.Tables[0].Rows.InsertAt(rows, 0);

            DataList1.DataSource = dsinfo.ds.Tables[0];
            DataList1.DataBind();
        }
        protected void btLoad1_Click(object sender, EventArgs e)
        {
            divview.Visible = false;
            string fileExt = "";
            string filename = FileUpload1.FileName;
            //准备上传操作 
            if (string.IsNullOrEmpty(filename))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            //判断文件格式是否正确，只允许xls和xlsx
            int i = filename.LastIndexOf(".");
            if (i >= 0)
            {
                fileExt = filename.Substring(i).ToLower();
                if (fileExt != ".xls" && fileExt != ".xlsx")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }
            //设置路径和文件名称
            string filemapPath = lspub.filemappath() + "temp";

            //判断文件夹是否存在
            if (!Directory.Exists(filemapPath))
            {
                System.IO.Directory.CreateDirectory(filemapPath);
            }

            string _filelujin = filemapPath + "\\" +System.DateTime.Now.ToString("hhmmss") + fileExt;

            //开始保存文件 
            FileUpload1.SaveAs(_filelujin);
            dsinfo = xlsBLL.uploadfile_xls(_filelujin);
            
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables["all"].Rows.Count > 0)
            {
                // Each mapping row's list is rebound to the sheet's columns, which display as
                // their column names, and then an empty entry is appended so the row can be left
                // unmapped.
                for (int i1 = 0; i1 < DataList1.Items.Count; i1++)
                {
                    Label lbXiangmu_t = (Label)DataList1.Items[i1].FindControl("lbXiangmu_t");
                    DropDownList ddlXiangmu = (DropDownList)DataList1.Items[i1].FindControl("ddlXiangmu");
                    ddlXiangmu.DataSource = dsinfo.ds.Tables["all"].Columns;
                    ddlXiangmu.DataBind();
                    ddlXiangmu.Items.Add("");
                    // Auto-match by exact text: an item whose label equals a sheet header gets
                    // that column preselected; any other item starts on the empty entry.
                    if (ddlXiangmu.Items.FindByText(lbXiangmu_t.Text) != null)
                    {
                        ddlXiangmu.Text = lbXiangmu_t.Text;
                    }
                    else
                    {
                        ddlXiangmu.Text = "";
                    }
                }

                GridView1.Visible = true;
                DataSet dsT = dsinfo.ds;
                // Schema-only copy filled with at most the first ten rows as strings, exactly as
                // in the assessment import preview.
                DataTable dtT = dsT.Tables["all"].Clone();
                int rowsNum = 10;
                if (dsT.Tables["all"].Rows.Count < 10)
                {
                    rowsNum = dsT.Tables["all"].Rows.Count;
                }
                for (int r = 0; r < rowsNum; r++)
                {
                    DataRow rowT = dtT.NewRow();
                    for (int j = 0; j < dsT.Tables["all"].Columns.Count; j++)
                    {
                        rowT[j] = dsT.Tables["all"].Rows[r][j].ToString();
                    }
                    dtT.Rows.Add(rowT);
                }
                GridView1.DataSource = dtT;
                GridView1.DataBind();
                // The whole parsed DataSet, not the preview, is what btLoad2_Click later sends to
                // the BLL.
                Session["paper"] = dsinfo.ds;
                lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
                divview.Visible = true;

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>");
                return;
            }

        }

        /// <summary>
        /// Builds two comma-joined lists in step, target names in str1 and chosen sheet columns in
        /// str2, then splits them; e.g. item 0 mapped to sheet column X and one other item with
        /// target B3 mapped to Y gives ["A1","B3"] and ["X","Y"].
        /// </summary>
        protected void btLoad2_Click(object sender, EventArgs e)
        {
            DataSet dst = (DataSet)Session["paper"];
            StringBuilder str1 = new StringBuilder();
            StringBuilder str2 = new StringBuilder();
            Label lbXiangmu;
            DropDownList ddlXiangmu;

            
            //人员编号
            lbXiangmu = (Label)DataList1.Items[0].FindControl("lbXiangmu_t");
            ddlXiangmu = (DropDownList)DataList1.Items[0].FindControl("ddlXiangmu");
            // Item 0 must be mapped; otherwise the commit stops before the BLL is called.
            if (string.IsNullOrWhiteSpace(ddlXiangmu.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有指定人员编号。')</script>");
                return;
            }
            str1.Append("A1");
            str2.Append(ddlXiangmu.Text);
            //人员其他属性
            for (int i = 1; i < DataList1.Items.Count; i++)
            {
                // Later items take their target name from the lbXiangmu_v label rather than
                // lbXiangmu_t; items left on the empty entry are skipped in both lists, keeping
                // the two arrays the same length and order.
                lbXiangmu = (Label)DataList1.Items[i].FindControl("lbXiangmu_v");
                ddlXiangmu = (DropDownList)DataList1.Items[i].FindControl("ddlXiangmu");
                if (!string.IsNullOrWhiteSpace(ddlXiangmu.Text))
                {
                    str1.Append("," + lbXiangmu.Text);
                    str2.Append("," + ddlXiangmu.Text);
                }

            }
            string[] Str = str1.ToString().Split(',');
            string[] Str2 = str2.ToString().Split(',');

            // The BLL returns an error message or a count of updated people; a zero count is shown
            // as a finished import with no changes.
            trinfo = rl_otherinfoBLL.update_all(Str, Str2, dst);

            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功更新 '+'" + trinfo.rowscount.ToString() + "'+'名人员信息。')</script>");

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导入完成，但没有员工数据更新。')</script>");
            }
            divview.Visible = false;
        }

        /// <summary>
        /// Writes a sample workbook from the configured items to a temp file and streams that file
        /// back as an .xls download.
        /// </summary>
        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {


            dsinfo = projectbBLL.selectFieldList();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先在系统中添加项目')</script>");
                return;
            }
            dsinfo.ds.Tables[0].NewRow();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string filemapPath = lspub.filemappath() + "temp";

                //判断文件夹是否存在
                if (!Directory.Exists(filemapPath))
                {
                    System.IO.Directory.CreateDirectory(filemapPath);
                }

                // The name is a yyyyMMddHHmmss stamp followed by a random number from 0 to 9998
                // and .xls.
                string _filelujin = filemapPath + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + (new Random()).Next(9999).ToString() + ".xls";


                xlsBLL.Write_xls_rl_other_example(dsinfo.ds, _filelujin, "所有");

                using (System.IO.FileStream files = new FileStream(_filelujin, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The download name is UTF-8 URL-encoded so the Chinese text survives in the
                    // header, while the body is sent as raw bytes.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("人力资源_其他信息数据导入样表", System.Text.Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流为简体中文 
                    Response.ContentType = "application/ms-excel";//设置输出文件类型为excel文件。 
                    // The buffer is sized to the whole file, so the workbook is read and written
                    // in one block.
                    byte[] buffer = new byte[files.Length];
                    files.Read(buffer, 0, (int)files.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    // Response.End ends the request by throwing ThreadAbortException, so the Close
                    // and Dispose calls after it are skipped and the using block releases the
                    // stream.
                    Response.End();
                    files.Close();
                    files.Dispose();
                }
            }
            else
            {
                Response.Redirect("/share/gongzi.xls");
            }
        }
    }
}
