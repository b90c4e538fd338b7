/*
 * Manages notices: a paged list, a form for publishing or editing a notice with target departments
 * and file attachments, a read-only view with downloadable attachments, and bulk deletion. The
 * same form serves both adding and editing: GridView1_RowDeleting loads a notice into it and sets
 * lbEditId, and btAddNotice_Click inserts when lbEditId is blank and updates otherwise.
 * Departments are stored as "所有" when every one is ticked, or else as names joined by a full-width
 * comma. Attachments are stored as file names joined by "|", and the load, save, view and delete
 * paths all split or build these formats. Panel3 and table_NoticeView are toggled to switch
 * between the list and the single-notice view.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;

namespace Web.admin
{
public partial class login_notice : System.Web.UI.Page
{
    /// <summary>
    /// Page number from the Page query string; it is set only on first load and stays 0 on
    /// postbacks.
    /// </summary>
    private int nPage;
    /// <summary>
    /// Holds the single-notice result read by the edit and view handlers.
    /// </summary>
    private DataSet ds;
    private GARTATRO.BLL.LS_Login_Notice NoticeBLL = new GARTATRO.BLL.LS_Login_Notice();
    private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
    private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
    private GARTATRO.BLL.LS_Departmentandpost DepartmentandPostBLL = new GARTATRO.BLL.LS_Departmentandpost();
    private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
    private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    private lspublic lspub = new lspublic();
    private int Record_Per_Page = 10;
    private string strNoticetitle = "";
    private string strNoticecontent = "";
    /// <summary>
    /// Either "所有" or the ticked department names joined by a full-width comma, built in
    /// btAddNotice_Click.
    /// </summary>
    private string strDepartment = "";
    /// <summary>
    /// Built in btAddNotice_Click as the ticked attachment names joined by "|"; it starts empty on
    /// each request.
    /// </summary>
    private string strFileIsSelected = "";

    #region 加载

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            //加载机构
            cblFileList.Items.Clear();
            dsinfo = DepartmentandPostBLL.selectdepartment();
            cblAddDepartment.DataSource = dsinfo.ds.Tables[0];
            cblAddDepartment.DataTextField = "department";
            cblAddDepartment.DataBind();
            //机构选定
            if (cblAddDepartment.Items.Count == 0)
            {
                cbChoose_Department.Visible = false;
            }
            else if(cblAddDepartment.Items.Count == 1)
            {
                cblAddDepartment.Items[0].Selected = true;
                cblAddDepartment.Enabled = false;
                cbChoose_Department.Visible = false;
            }
            else
            {
                cbChoose_Department.Visible = true;
                cblAddDepartment.Enabled = true;
            }
            // Convert.ToInt32 returns 0 when Page is missing, so a plain visit lists page 0.
            nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
            if ((nPage > 0) && (Request.QueryString["Record_Per_Page"] != null))
            {
                Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
            }
            //查看列表
            viewList();
            // tbNum is written only on first load; on a postback it keeps what the user typed.
            tbNum.Text = Record_Per_Page.ToString(mg.cu());
        }
        else
        {
            //交互设置
            if (tbNum.Text.Trim() != "")
            {
                // A non-numeric box value leaves Record_Per_Page at 10 and only raises an alert.
                try
                {
                    Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请在每页显示行数里填数字。')</script>");
                }
            }
        }
    }
    #endregion

    #region 修改或删除方法

    /// <summary>
    /// 修改方法
    /// </summary>
    protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        //Session判断
        if (Session["mg"] == null)
        {
            Response.Redirect("default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];
        // Allowed when the rank contains the super-admin text or when cell 6 of the row equals the
        // user's id.
        if (!mg.mgrank.Contains("超级管理员")&&(GridView1.Rows[e.RowIndex].Cells[6].Text.ToString(mg.cu()) != mg.mgid))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
            return;
        }
        // Cell 1 is the id column that RowCreated hides.
        int id = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[1].Text.ToString(mg.cu()), mg.cu());
        dsinfo = NoticeBLL.selectnotice(id);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        ds = dsinfo.ds;

        // A non-blank lbEditId switches btAddNotice_Click to its update branch.
        lbEditId.Text= ds.Tables[0].Rows[0]["id"].ToString();
        // Title and content are stored HTML-encoded, so they are decoded back for editing.
        tbNoticetitle.Text = Server.HtmlDecode(ds.Tables[0].Rows[0]["noticetitle"].ToString());
        content1.InnerHtml = Server.HtmlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());

        // Clears every tick first so departments from a previously loaded notice don't carry over.
        for (int i = 0; i < cblAddDepartment.Items.Count; i++)
        {
            cblAddDepartment.Items[i].Selected = false;
        }
        //如果department的值是所有，全打对，否则取出每个选中进行对比
        if (ds.Tables[0].Rows[0]["department"].ToString()=="所有")
        {
            for (int i = 0; i < cblAddDepartment.Items.Count; i++)
            {
                cblAddDepartment.Items[i].Selected = true;
            }
        }
        else
        {
            string[] strdepartmentarray = ds.Tables[0].Rows[0]["department"].ToString().Split('，');
            for(int i=0;i<strdepartmentarray.Length;i++)
            {
                if (cblAddDepartment.Items.FindByText(strdepartmentarray[i])!=null)
                {
                    cblAddDepartment.Items[cblAddDepartment.Items.IndexOf(cblAddDepartment.Items.FindByText(strdepartmentarray[i]))].Selected = true;
                }
            }
        }
        //添加查阅说明
        rblView.Text= ds.Tables[0].Rows[0]["noviceview"].ToString();
        

        // Clears the attachment list so only this notice's files are listed.
        cblFileList.Items.Clear();
        //如果附件不为空，显示附件
        if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString().Trim()))
        {
            lbFileNameList.Visible = true;
            // Each stored attachment is added already ticked; unticking one before saving makes
            // btAddNotice_Click delete its file.
            string[] fileArray = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');

            for (int i = 0; i < fileArray.Length; i++)
            {
                cblFileList.Items.Add(fileArray[i]);
                cblFileList.Items.FindByValue(fileArray[i]).Selected = true;
            }
        }
        this.Page.SetFocus("tbNoticetitle");
    }
    #endregion

    #region 行绑定事件
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变 
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //鼠标移开时，行背景色变 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
            //文字排列向左对齐
            e.Row.Cells[1].Attributes.Add("style", "text-align:left");
        }

    #endregion

    #region 高级查询方法
        /// <summary>
        /// 高级查询方式
        /// </summary>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            viewList();
        }
    #endregion

    #region 发布信息

    protected void btAddNotice_Click(object sender, EventArgs e)
    {
        //Session判断
        if (Session["mg"] == null)
        {
            Response.Redirect("default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];

        // The title and the textarea's inner text are encoded before saving; the edit and view
        // handlers decode the content.
        strNoticetitle = HttpUtility.HtmlEncode(tbNoticetitle.Text.Trim());
        strNoticecontent = HttpUtility.HtmlEncode(content1.InnerText);
        //有附件上传，并且没有附件信息
        if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && (cblFileList.Items.Count == 0))
        {
            lspub.uploadfile(FileUpload1, cblFileList, "notice");
        }
        //已选附件
        if (cblFileList.Items.Count > 0)
        {
            // Ticked names are joined with "|": a.doc and b.pdf give "a.doc|b.pdf" once the
            // trailing separator is trimmed.
            for (int i = 0; i < cblFileList.Items.Count; i++)
            {
                if (cblFileList.Items[i].Selected)
                {
                    strFileIsSelected += cblFileList.Items[i].Text + "|";
                }
            }
            strFileIsSelected = strFileIsSelected.TrimEnd('|');
        }
        // Counts ticked departments to pick the stored form: none stops with an alert, all gives
        // "所有", and anything else joins the names.
        int nselected = 0;
        for (int i = 0; i < cblAddDepartment.Items.Count; i++)
        {
            if (cblAddDepartment.Items[i].Selected)
            {
                nselected++;
            }
        }
        if (nselected == 0)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择查阅所属机构。')</script>");
            return;
        }
        else if(nselected==cblAddDepartment.Items.Count)
        {
            strDepartment = "所有";
        }
        else
        {
            // With A and C ticked out of A, B and C, this gives "A，C", the format that
            // GridView1_RowDeleting splits back.
            StringBuilder strBuDepartment = new StringBuilder();
            for (int i = 0; i < cblAddDepartment.Items.Count; i++)
            {
                if (cblAddDepartment.Items[i].Selected)
                {
                    strBuDepartment.Append(cblAddDepartment.Items[i].Text + "，");
                }
            }
            strDepartment = strBuDepartment.ToString().TrimEnd('，');
        }
        // The title is checked after the departments, so a missing department is reported first.
        if (!string.IsNullOrWhiteSpace(strNoticetitle))
        {
            //没有ID就是添加信息，有ID是更改信息
            if (string.IsNullOrWhiteSpace(lbEditId.Text))
            {
                trinfo = NoticeBLL.insnotice(strNoticetitle, strNoticecontent,strDepartment,mg.mgname, mg.mgid, rblView.Text,strFileIsSelected.Trim());
            }
            else
            {
                trinfo = NoticeBLL.updatenotice(Convert.ToInt32(lbEditId.Text, mg.cu()), strNoticetitle, strNoticecontent, strDepartment, mg.mgname, mg.mgid,rblView.Text, strFileIsSelected);
            }
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // After a saved insert or update, attachments left unticked are deleted from the
            // notice folder because they are not in the saved list.
            if (trinfo.rowsnum > 0)
            {
                //删除文件
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (!cblFileList.Items[i].Selected)
                    {
                        System.IO.File.Delete(lspub.filemappath() + "notice/" + cblFileList.Items[i].Text);
                    }
                }
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交成功。')</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
            }
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
            return;
        }

        // Reached after both a saved and an unsaved (rowsnum 0) submit. The list is rebuilt and
        // the form is reset, and clearing lbEditId makes the next submit an insert.
        viewList();
        tbNoticetitle.Text = ""; ;
        content1.InnerHtml = "";
        lbFileNameList.Visible = false;
        cblFileList.Items.Clear();
        for (int i = 0; i < cblAddDepartment.Items.Count; i++)
        {
            cblAddDepartment.Items[i].Selected = false;
        }
        lbEditId.Text = "";
        // This also unlocks the list in the single-department case that Page_Load had disabled.
        cblAddDepartment.Enabled = true;
    }

    #endregion

    #region 列表查看方法

    /// <summary>
    /// 列表查看方法
    /// </summary>
    private void viewList()
    {

        dsinfo = NoticeBLL.selectnotice(Record_Per_Page, nPage);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        // A pager is built only when the total exceeds one page: 25 rows at 10 per page gives
        // links, and 8 rows clears them.
        if (dsinfo.dsrowscount > Record_Per_Page)
        {
            string fileName = System.IO.Path.GetFileName(Request.Path);
            GARTATRO.Model.allowpaging pagemodel = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, fileName,"");
            allowpage.InnerHtml = pagemodel.strHtml;
        }
        else
        {
            allowpage.InnerHtml = "";
        }
        GridView1.DataSource = dsinfo.ds;
        GridView1.DataBind();
        // The list table and the delete button are shown only when rows were bound.
        if (GridView1.Rows.Count > 0)
        {
            btDelAll.Visible = true;
            table_viewNotice.Visible = true;
        }
        else
        {
            btDelAll.Visible = false;
            table_viewNotice.Visible = false;
        }
        Panel3.Visible = true;
    }
    #endregion

    #region 返回
    /// <summary>
    /// Returns from the single-notice view to the list and empties the view's fields so the next
    /// view starts blank.
    /// </summary>
    protected void btBack_Click(object sender, EventArgs e)
    {
        table_NoticeView.Visible = false;
        Panel3.Visible = true;
        lbNoticemanages.Text = "";
        lbNoticedate.Text = "";
        lbDepartment.Text = "";
        viewbiaoti.InnerHtml = "";
        viewneirong.InnerHtml = "";
    }
    #endregion

    #region 查看信息

    protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        //切换状态
        Panel3.Visible = false;
        table_NoticeView.Visible = true;
        // Removes attachment links left from a previously viewed notice.
        BulletedList1.Items.Clear();


        int id = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString(mg.cu()), mg.cu());
        dsinfo = NoticeBLL.selectnotice(id);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        ds = dsinfo.ds;

        lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
        lbNoticedate.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
        lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
        // The encoded title goes in as HTML without decoding, so it displays the characters
        // exactly as typed. The content is decoded and renders as markup.
        viewbiaoti.InnerHtml = ds.Tables[0].Rows[0]["noticetitle"].ToString();
        viewneirong.InnerHtml = Server.HtmlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());

        //如果附件不为空，显示附件
        if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString().Trim()))
        {
            lbFujian.Visible = true;
            // Each attachment name becomes a BulletedList1 item; clicking one triggers
            // BulletedList1_Click.
            string[] fileArray = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');

            for (int i = 0; i < fileArray.Length; i++)
            {
                BulletedList1.Items.Add(fileArray[i]);
            }
        }
        else
        {
            lbFujian.Visible = false;
        }
    }
    #endregion

    #region 上传附件
    protected void btUpload_Click(object sender, EventArgs e)
    {
        // Uploads into the "notice" folder through lspub and shows the attachment list label.
        lspub.uploadfile(FileUpload1, cblFileList, "notice");
        lbFileNameList.Visible = true;
    }
    #endregion

    #region 行创建事件
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        //隐藏编号
        e.Row.Cells[1].Visible = false;
    }
    #endregion

    #region 复选框事件
    /// <summary>
    /// 复选框事件
    /// </summary>
    protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox cbAll = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");
        if (cbAll.Checked == true)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cbChild = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                cbChild.Checked = true;
            }
        }
        else
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cbChild = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                cbChild.Checked = false;
            }
        }
    }
    #endregion

    #region 全部删除方法
    /// <summary>
    /// 全部删除方法
    /// </summary>
    protected void btDelAll_Click(object sender, EventArgs e)
    {
        //Session判断
        if (Session["mg"] == null)
        {
           Response.Redirect("default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];

        // A checked row is deleted only when the rank contains the super-admin text or cell 6
        // equals the user's id; other checked rows are skipped without a message.
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            CheckBox cbChild = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
            if (cbChild.Checked == true)
            {
                //如果不是管理员，不能删除他人的信息
                if (mg.mgrank.Contains("超级管理员") ||(GridView1.Rows[i].Cells[6].Text.Trim() == mg.mgid))
                {
                    int id = Convert.ToInt32(GridView1.Rows[i].Cells[1].Text.Trim(), mg.cu());
                    //删除附件
                    dsinfo = NoticeBLL.selectnotice(id);
                    if ((dsinfo.ds.Tables[0].Rows.Count > 0) && (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim())))
                    {
                        string strNoticePath = lspub.filemappath() + "notice";
                        if (System.IO.Directory.Exists(strNoticePath))
                        {
                            string[] fileArray = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                            for (int k = 0; k < fileArray.Length; k++)
                            {
                                // The existence check lets a notice whose files are already gone
                                // still be deleted.
                                if (System.IO.File.Exists(strNoticePath + "\\" + fileArray[k]))
                                {
                                    System.IO.File.Delete(strNoticePath + "\\" + fileArray[k]);
                                }
                            }
                        }
                    }
                    //删除信息条
                    trinfo = NoticeBLL.delnotice(id);
                    // The first failed delete shows its error and returns, so earlier deletions
                    // stay and the grid is not rebound.
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                }
            }
        }

        viewList();
    }
    #endregion

    #region 尝试捕获HtmlEncode错误
    protected void Page_Error(object sender, EventArgs e)
    {

        Exception Ex = Server.GetLastError();

        Type exType = Ex.GetType();

        if (exType == typeof(System.Web.HttpRequestValidationException))
        {

            System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");

            System.Web.HttpContext.Current.Server.ClearError();

        }
    }
    #endregion

    #region 下载
    /// <summary>
    /// 下载方法
    /// </summary>
    protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
    {
        // Passes the clicked item's file name and the notice folder to lspub.DownFile.
        lspub.DownFile("notice\\", BulletedList1.Items[e.Index].Text, this.Page);
    }
    #endregion


    #region 机构全选事件
    /// <summary>
    /// 机构全选事件
    /// </summary>
    protected void cbChoose_Department_CheckedChanged(object sender, EventArgs e)
    {
        // Ticks every department or clears them all, following the select-all box.
        if (cbChoose_Department.Checked)
        {
            for (int i = 0; i < cblAddDepartment.Items.Count; i++)
            {
                cblAddDepartment.Items[i].Selected = true;
            }
        }
        else
        {
            cblAddDepartment.ClearSelection();
        }
    }
    #endregion
}
}
