/*
 * Lets a session user whose rank contains either of two administrator role names upload an Excel
 * sheet of yearly assessment results and then commit it in a second step. The first button saves
 * the upload under a temp folder and has the xls helper parse it into a DataSet whose sheet table
 * is named "all". It then checks for the staff-number and assessment-grade columns, previews up to
 * ten rows and stores the whole DataSet in Session["paper"]. The second button reads that session
 * DataSet back and passes it with the selected year to the assessment BLL, so it depends on an
 * earlier successful first step in the same session.
 */
using System;
using System.Data;
using System.Linq;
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
    public partial class login_rlupload_assess : System.Web.UI.Page
    {
        /// <summary>
        /// Each request gets a new page instance, so these helpers and result holders are rebuilt
        /// every time; only Session carries the parsed sheet from the preview postback to the
        /// commit postback.
        /// </summary>
        private RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        private GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        private DataSet ds = new DataSet();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private RL.BLL.RL_Assess rl_assessBLL = new RL.BLL.RL_Assess();
        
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
            // Rank is matched by substring, so any rank text that contains either role name
            // passes.
            mg = (GARTATRO.Model.mg)(Session["mg"]);
            if (mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("人力资源管理员"))
            {

            }
            else
            {
                // On a postback the alert and parent redirect are written straight into the
                // response and Response.End stops the request, so no button handler runs; on a
                // first load the same script is registered and the method returns before the year
                // list is filled.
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
                // The year list is filled only on the first load; on postbacks the chosen year
                // comes back through view state.
                viewYear();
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
        /// For current year Y the items run Y-1 down to Y-9, and Y-1 is preselected; the current
        /// year itself is not offered.
        /// </summary>
        private void viewYear()
        {
            ddlAssessyears.Items.Clear();
            int daytime = DateTime.Now.Year;
            for (int i = 1; i < 10; i++)
            {
                ddlAssessyears.Items.Add((daytime - i).ToString());
            }
            ddlAssessyears.SelectedIndex = 0;
        }

        protected void btLoad1_Click(object sender, EventArgs e)
        {
            // The preview panel is hidden first so any early return leaves no preview from an
            // earlier upload showing.
            divview.Visible = false;
            if (string.IsNullOrWhiteSpace(ddlAssessyears.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('年度选择异常，无法导入')</script>");
                return;
            }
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
            // When the name has no dot, fileExt stays empty, the extension check is skipped and
            // the file is saved without an extension.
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

            // The saved name is the clock time as hours, minutes and seconds plus the original
            // extension, e.g. 031502.xlsx.
            string _filelujin = filemapPath + "\\" + System.DateTime.Now.ToString("hhmmss") + fileExt;

            //开始保存文件 
            FileUpload1.SaveAs(_filelujin);
            // The helper reports failure through strException rather than by throwing; a non-null
            // message is shown as an alert and the import stops.
            dsinfo = xlsBLL.uploadfile_xls(_filelujin);
            
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables["all"].Rows.Count > 0)
            {
                // Header names are compared exactly, so the staff-number and assessment-grade
                // headers must match this text character for character.
                string[] str1 = dsinfo.ds.Tables["all"].Columns.Cast<DataColumn>().Select(dc => dc.ColumnName).ToArray<string>();
                if (!str1.Contains("人员编号"))
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL表中未包含“人员编号”项')</script>");
                    return;
                }
                if (!str1.Contains("考核等第"))
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL表中未包含“考核等第”项')</script>");
                    return;
                }
                GridView1.Visible = true;
                
                DataSet dsT = dsinfo.ds;
                // Clone copies only the schema, so the preview table has the same columns and no
                // rows; rowsNum caps it at ten, e.g. 25 sheet rows give 10 preview rows and 4 give
                // 4.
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
                // The full parsed DataSet, not the ten-row preview, is kept for btLoad2_Click to
                // commit.
                Session["paper"] = dsinfo.ds;
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您导入的是" + ddlAssessyears.Text + "年的考核数据，EXCEL文件中共有 " + dsinfo.ds.Tables["all"].Rows.Count.ToString() + " 行。')</script>");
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
        /// The BLL returns either an error message or a count of updated people; a zero count is
        /// reported as a finished import with no changes.
        /// </summary>
        protected void btLoad2_Click(object sender, EventArgs e)
        {
            DataSet dst = (DataSet)Session["paper"];

            trinfo = rl_assessBLL.update_all(dst, ddlAssessyears.Text.Trim());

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
            // Reached only when the BLL reported no exception, so the preview stays visible after
            // a failed commit.
            divview.Visible = false;
        }
    }
}
