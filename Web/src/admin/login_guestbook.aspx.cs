/*
 * Lets a logged-in admin page through guestbook messages, reply to one, and bulk-delete checked
 * ones. Page_Load and each handler that edits, saves or deletes first read the session value under
 * "mg", sending the user to default.aspx when it is absent, and use its mgrank and mgid for
 * permission checks. Page_Load runs before any button handler, so the page size it takes from the
 * query string or the tbNum box is already set when viewList binds the grid. Replying takes two
 * postbacks: RowEditing fills the edit table and puts the message id in lbEditId, and
 * Button2_Click reads that id back to save the reply.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
public partial class login_guestbook : System.Web.UI.Page
{
    /// <summary>
    /// Page number from the Page query string; it is set only on first load, so on postbacks it
    /// keeps its default 0 when viewList runs.
    /// </summary>
    private int nPage;
    private GARTATRO.BLL.LS_Login_Guestbook GuestbookBLL = new GARTATRO.BLL.LS_Login_Guestbook();
    private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
    private GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
    private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
    private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
    private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    /// <summary>
    /// Rows per page: 10 unless the query string (first load) or the tbNum box (postback) gives
    /// another value.
    /// </summary>
    private int Record_Per_Page = 10;

    #region 窗体加载事件
    protected void Page_Load(object sender, EventArgs e)
    {
        //Session判断
        if (Session["mg"] == null)
        {
            Response.Redirect("default.aspx");
        }
        // The session value is read again in each handler because page fields are rebuilt on every
        // request.
        mg = (GARTATRO.Model.mg)Session["mg"];
        //判断页面是不是第一次加载，是不是回调
        if (!this.IsPostBack)
        {
            // Convert.ToInt32 returns 0 for a missing parameter, so a plain visit gives nPage 0; a
            // non-numeric value throws.
            nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
            // The page size from the query string is applied only when a positive page number came
            // with it; otherwise the default 10 stays.
            if ((nPage > 0) && (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"])))
            {
                Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.cu());
            }
            //显示列表方
            viewList();
            //启用短信提示
            dsinfo = smsBLL.selectsmsset_status("T");
            // On a query error the method returns here, which also skips writing the page size
            // into tbNum at the end.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The SMS checkbox is shown only when the status "T" query returns at least one row.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                cbSms.Visible = true;
            }
        }
        else
        {
            //交互设置
            if (tbNum.Text.Trim() != "")
            {
                // An unparsable box value leaves Record_Per_Page at 10 and only raises an alert.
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
        // Writes the page size in effect back into the box, so "abc" typed on a postback shows as
        // "10" again.
        tbNum.Text = Record_Per_Page.ToString(mg.cu());
    }
    #endregion

    #region 编辑回复事件
    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        //Session判断
        if (Session["mg"] == null)
        {
            Response.Redirect("default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];
        //根据编号ID获取信息
        int nId = Convert.ToInt32(GridView1.Rows[e.NewEditIndex].Cells[1].Text.ToString(mg.cu()),mg.cu());
        dsinfo = GuestbookBLL.selectguestbook(nId);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        //没有权限修改
        if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["回复人编号"].ToString()) && (!mg.mgrank.Contains("超级管理员")) && (dsinfo.ds.Tables[0].Rows[0]["回复人编号"].ToString() != mg.mgid))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
            return;
        }
        //转换状态
        table_liuyan.Visible = false;
        table_EditLiuyan.Visible = true;
        //填充值
        lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
        lbZhengjian.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
        lbName.Text = dsinfo.ds.Tables[0].Rows[0]["留言人"].ToString();
        lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
        lbLiuyanTime.Text = dsinfo.ds.Tables[0].Rows[0]["留言时间"].ToString();
        lbLiuyanNeirong.Text = dsinfo.ds.Tables[0].Rows[0]["留言内容"].ToString();
        // Replies are stored HTML-encoded, so the text is decoded for editing; a stored
        // "&lt;b&gt;" shows in the box as "<b>".
        tbEditNeirong.Text = HttpUtility.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["回复内容"].ToString());

        this.Page.SetFocus("tbEditNeirong");
    }
    #endregion

    #region 确定回复事件
    /// <summary>
    /// 确定回复事件
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        //Session判断
        if (Session["mg"] == null)
        {
            Response.Redirect("default.aspx");
        }
        mg = (GARTATRO.Model.mg)Session["mg"];

        int id = Convert.ToInt32(lbEditId.Text, mg.cu());
        // Encoding here mirrors the decode in RowEditing, so the reply round-trips unchanged.
        string strHuifuNeirong = HttpUtility.HtmlEncode(tbEditNeirong.Text);
        // The current user's name and id are saved as the replier, which is the id the permission
        // check in RowEditing compares later.
        trinfo = GuestbookBLL.updateguestbook(id, strHuifuNeirong, mg.mgname, mg.mgid);
        if (trinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            return;
        }
        // A rowsnum of 0 means no row was updated, so the edit table stays open and the typed text
        // is kept.
        if (trinfo.rowsnum > 0)
        {
            GridView1.EditIndex = -1;
            tbEditNeirong.Text = "";
            viewList();
            table_EditLiuyan.Visible = false;
            table_liuyan.Visible = true;
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('回复成功。')</script>");
        }
        else
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未回复。')</script>");
        }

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
            //文字排列向左对齐
            e.Row.Cells[6].Attributes.Add("style", "text-align:left");
            e.Row.Cells[7].Attributes.Add("style", "text-align:left");
        }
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

    #region 列表查看方法
    /// <summary>
    /// 列表查看方法
    /// </summary>
    private void viewList()
    {
        dsinfo = GuestbookBLL.selectguestbook(Record_Per_Page,nPage);
        if (dsinfo.strException != null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            return;
        }
        // A pager is built only when the total count exceeds one page: 25 rows at 10 per page
        // gives pager links, and 8 rows clears them. The current file name is passed so the links
        // target this page.
        if (dsinfo.dsrowscount>Record_Per_Page)
        {
            string fileName = System.IO.Path.GetFileName(Request.Path);
            GARTATRO.Model.allowpaging pagemodel = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, fileName, "");
            allowpage.InnerHtml = pagemodel.strHtml;
        }
        else
        {
            allowpage.InnerHtml = "";
        }
        
        GridView1.DataSource = dsinfo.ds;
        GridView1.DataBind();
        // The delete button is shown only when at least one row was bound.
        if (GridView1.Rows.Count > 0)
        {
            btDelAll.Visible = true;
        }
        else
        {
            btDelAll.Visible = false;
        }
    }
    #endregion

    #region 行创建事件
    /// <summary>
    /// Runs for every row type, header included, so the id column is hidden throughout while
    /// RowEditing and btDelAll_Click can still read its text.
    /// </summary>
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
        // Copies the header checkbox state onto each data row's CheckBox1.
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
        // Bulk delete is limited to users whose rank contains the super-admin text.
        if (!(mg.mgrank.Contains("超级管理员")))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
            return;
        }

        // Deletes each checked row by the id in hidden cell 1. The first failure shows the error
        // and returns, so deletions made before it stay and the grid is not rebound.
        for (int i = 0; i < GridView1.Rows.Count; i++)
        {
            CheckBox cbChild = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
            if (cbChild.Checked == true)
            {
                int id = Convert.ToInt32(GridView1.Rows[i].Cells[1].Text.Trim(), mg.cu());

                //删除从管理库中删除
                trinfo = GuestbookBLL.delguestbook(id);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
        }

        // Rebinds so that deleted rows disappear and the pager reflects the new count.
        viewList();
    }
    #endregion

    #region 尝试捕获HtmlEncode错误
    protected void Page_Error(object sender, EventArgs e)
    {

        Exception Ex = Server.GetLastError();

        Type exType = Ex.GetType();

        // Request validation throws this when posted input looks like markup; only this exception
        // type is handled, and others pass on.
        if (exType == typeof(System.Web.HttpRequestValidationException))
        {

            System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");

            // Clearing the error suppresses the standard error page, leaving only the message and
            // a back link.
            System.Web.HttpContext.Current.Server.ClearError();

        }
    }
    #endregion
}
}
