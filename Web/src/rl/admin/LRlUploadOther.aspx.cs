/*
 * Imports extra staff information from a spreadsheet whose columns the admin maps onto the project
 * list. On first load, the project library is bound to DataList1 with a staff-number row inserted
 * first. Loading a file checks and saves it, reads it through LSXls, and fills each item's
 * dropdown with the sheet's column names plus a blank choice. It also previews up to ten rows and
 * stores the DataSet in Session["paper"]. Importing pairs each chosen sheet column with its
 * project's target name and passes both lists, with the session DataSet, to RLOtherInfo.UpdateAll.
 * A separate image button builds a template workbook from the project list and sends it as a
 * download.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class LRlUploadOther : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the project table for both the mapping list and the template download.
        /// </summary>
        private readonly RL.BLL.RLProjectB projectbBLL = new RL.BLL.RLProjectB();
        private readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        /// <summary>
        /// Holds whichever DataSet was read last, either the project table or the uploaded sheet;
        /// handlers reassign it before use.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        private readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();

        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");

            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // DataList1 is bound only on first load, so its items and the dropdowns filled by
                // BtLoad1Click survive postbacks and BtLoad2Click can read the chosen mappings.
                ViewXiangmu();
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
                // Highlights a hovered row and restores its saved colour through the shared script
                // variable c.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }

        #region 自定义方法

        #region 页面载入
        /// <summary> 
        /// 项目
        /// </summary>
        private void ViewXiangmu()
        {
            //查询项目库
            dsinfo = projectbBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // An empty project library stops here with DataList1 unbound, leaving nothing to map
            // on the page.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先在系统中添加项目')</script>");
                return;
            }
            // A synthetic row is inserted at index 0 with project 人员编号 and column name A1.
            // BtLoad2Click relies on DataList1 item 0 being this staff-number row and requires it
            // to be mapped.
            DataRow dr = dsinfo.Ds.Tables[0].NewRow();
            dr["project"] = "人员编号";dr["columnname"] = "A1";
            dsinfo.Ds.Tables[0].Rows.InsertAt(dr, 0);

        
            DataList1.DataSource = dsinfo.Ds.Tables[0];
            DataList1.DataBind();
        }
        #endregion
        #endregion

        #region 按钮事件
        #region 提交进行导入数据
        /// <summary>
        /// 加载xls
        /// 点击事件
        /// </summary>
        protected void BtLoad1Click(object sender, EventArgs e)
        {


            #region 载入EXCEL
            //控件初始化
            divview.Visible = false;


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
            if (n >= 0)
            {
                // Uses the same rule as the assessment upload: take the text after the last dot
                // and lower-case it. A name with no dot gives an empty extension, which is
                // rejected.
                fileExtension = fileName.Substring(n).ToLower(mg.Cu());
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
            // The temp file gets a fresh GUID name plus the checked extension, so same-named
            // uploads don't collide.
            if (!System.IO.Directory.Exists(dirPath))
            {
                System.IO.Directory.CreateDirectory(dirPath);
            }
            //定义EXCEL文件保存路径
            string path = dirPath + "\\" + Guid.NewGuid().ToString("N") + fileExtension;
            //保存文件
            FileUpload1.SaveAs(path);
            #endregion
            #region 文件载入GirdView
            //读取EXCEL中工作表
            dsinfo = xlsBLL.UploadFileXls(path);
            // The read error is JavaScript-encoded so its text stays inside the quoted alert.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            //载入工作表
            if (dsinfo.Ds.Tables["all"].Rows.Count > 0)
            {
                // Each mapping item, including the staff-number row at index 0, gets the sheet's
                // columns as choices. Binding the Columns collection uses each DataColumn's string
                // form, which is its name for an ordinary column.
                for (int i = 0; i < DataList1.Items.Count; i++)
                {
                    Label myLbXiangmu_t = (Label)DataList1.Items[i].FindControl("lbXiangmu_t");
                    DropDownList myLbXiangmu = (DropDownList)DataList1.Items[i].FindControl("ddlXiangmu");
                    myLbXiangmu.DataSource = dsinfo.Ds.Tables["all"].Columns;
                    myLbXiangmu.DataBind();
                    // The empty entry is appended last and means "not mapped"; BtLoad2Click skips
                    // items left on it.
                    myLbXiangmu.Items.Add("");

                    //如果有选项与需要匹配的项目相同，则设为默认项
                    if (myLbXiangmu.Items.FindByText(myLbXiangmu_t.Text) != null)
                    {
                        // A column whose name equals the item's lbXiangmu_t text is preselected.
                        // Otherwise the blank entry is chosen, leaving that project unmapped until
                        // the admin picks one.
                        myLbXiangmu.Text = myLbXiangmu_t.Text;
                    }
                    else
                    {
                        myLbXiangmu.Text = "";
                    }
                }

                GridView1.Visible = true;

                //生成10行临时表
                DataSet ds1 = dsinfo.Ds;
                // The preview holds at most the first 10 rows as strings; for example, 3 data rows
                // show 3.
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

   

                // The full DataSet is kept for BtLoad2Click. Unlike the assessment page, no alert
                // is raised here; the row count appears only in lbRowsNum1.
                Session["paper"] = dsinfo.Ds;
                lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
                divview.Visible = true;
            }
            else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>"); }
            #endregion
            #endregion
        }
        /// <summary>
        /// 导入
        /// 点击事件
        /// </summary>
        protected void BtLoad2Click(object sender, EventArgs e)
        {
            #region 导入数据
            // Reads the DataSet saved by BtLoad1Click, so a file must be loaded first in the same
            // session.
            DataSet ds = (DataSet)Session["paper"];
            System.Text.StringBuilder colnamelist_n = new System.Text.StringBuilder();
            System.Text.StringBuilder colnamelist_o = new System.Text.StringBuilder();
            // Item 0 is the staff-number row inserted by ViewXiangmu. If no sheet column is chosen
            // for it, the import stops here.
            DropDownList ddlXiangmu = (DropDownList)DataList1.Items[0].FindControl("ddlXiangmu");
            if (string.IsNullOrWhiteSpace(ddlXiangmu.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有指定人员编号。')</script>");
                return;
            }
            // The two builders grow in step: one holds target names (A1, then each mapped
            // project's lbXiangmu_v text), the other the chosen sheet column names. Index i of one
            // therefore pairs with index i of the other.
            colnamelist_n.Append("A1");
            colnamelist_o.Append(ddlXiangmu.Text);

            //将项目字段加入List
            for (int i = 1; i < DataList1.Items.Count; i++)
            {
                // Items left on the blank choice are skipped and appear in neither list, which
                // keeps both lists the same length.
                Label lbrow = (Label)DataList1.Items[i].FindControl("lbXiangmu_v");
                DropDownList ddlChecked = (DropDownList)DataList1.Items[i].FindControl("ddlXiangmu");

                //匹配输项目
                if (!string.IsNullOrWhiteSpace(ddlChecked.Text))
                {
                    colnamelist_n.Append("," + lbrow.Text);
                    colnamelist_o.Append("," + ddlChecked.Text);
                }
            }

            string[] colListTo, colListFrom;
            // Example: the staff column is Code, and one project whose lbXiangmu_v is B2 is mapped
            // to Phone. Then To is [A1, B2] and From is [Code, Phone]. A comma inside any name
            // would split into extra entries and shift the pairing.
            colListTo = colnamelist_n.ToString().Split(',');
            colListFrom = colnamelist_o.ToString().Split(',');

            trinfo = rl_otherinfoBLL.UpdateAll(colListTo, colListFrom, ds);
            // An update error is shown encoded and stops before the success message.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Zero successful rows is reported as a finished import with no staff updated.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功更新 '+'" + trinfo.RowsCount.ToString() + "'+'名人员信息。')</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导入完成，但没有员工数据更新。')</script>");
            }

            divview.Visible = false;

            #endregion
        }
        #endregion
        /// <summary>
        /// 下载样表
        /// 按钮事件
        /// </summary>
        protected void ImageButton1Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Queries the project library again instead of reading DataList1, so the template uses
            // the projects stored at click time.
            dsinfo = projectbBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先在系统中添加项目')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string temp = LsC.FileMappath() + "temp";
                if (!System.IO.Directory.Exists(temp))
                {
                    System.IO.Directory.CreateDirectory(temp);
                }
                // The temp name is the current time to the second plus Random.Next(9999), a value
                // from 0 to 9998, so the file is written under a fresh name on each click.
                string myRnd = DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + new System.Random().Next(9999).ToString();
                string filename = temp + "\\" + myRnd + ".xls";
                // WriteExample receives the project table, the target path and 所有; the resulting
                // file is then read back for sending.
                xlsBLL.WriteExample(dsinfo.Ds, filename, "所有");
                using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The whole file goes into one buffer and is sent as an .xls attachment. The
                    // download name is URL-encoded as UTF-8 so its Chinese text survives in the
                    // header, while the response body charset is set to GB2312.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode("人力资源_其他信息数据导入样表", System.Text.Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/ms-excel";
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            else
            {
                Response.Redirect("/share/gongzi.xls");
            }
        }

        #endregion
        /// <summary>
        /// 绑定列时设置样式
        /// 创建行内对象事件
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the widths: 3 cells get 33% each, 99% in total.
            int con = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + con.ToString(mg.Cu()) + "%");
            }
        }
    }
}
